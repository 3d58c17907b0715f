using UnityEngine;

public class UI_Permissions : MonoBehaviour
{
    public UI_Permissions()
    {

    }

    public void Show(System.Action _onClose)
    {
        gameObject.SetActive(true);

        var panelTransform = transform.FindChild("Panel");

        UIButton btRequest = panelTransform.FindChild("Button").GetComponent<UIButton>();
        EventDelegate.Set(btRequest.onClick, delegate()
            {
                #if UNITY_EDITOR || UNITY_ANDROID
                SelreTix.NBGSNativeUtil.Instance.RequestPermissions(delegate(bool _b)
                    {
                        if (_onClose != null)
                        {
                            _onClose();
                        }
                    });
                #endif
            });
    }
}
