/*
 * Drives a low-energy screen saver overlay. While ON, it shows its own canvas and sets the culling
 * mask of each collected main and UI camera to nothing; when OFF, it hides the canvas and puts
 * each saved mask back. SetUIObject must run before Update or OnPossible, because it finds the
 * text components and fills them from localized text. FindSceneCamera collects the tagged cameras
 * with their masks. Update rotates a random loading tip every five seconds and shows the
 * inventory-full text while the inventory is full.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

public class ScreenSaver
{
    // Define
    private const int NOT_CULLING_LAYER = 0;
    private const string TEXT_IGNORE_COLOR      = "[00ff00]";
    private const string TEXT_IGNORE_COLOR_END  = "[-]";
    private const string TEXT_IGNORE_LINEFEED   = "\\n";
    private const string TEXT_BLANK             = "";
    private const string TEXT_SPACE             = " ";
    private const float  TIP_UPDATE_TIME        = 5.0f; // tip이 바뀌는 시간(5초 간격으로 변경한다.)
    private const string CAMERATAG_MAINCAMERA = "MainCamera";
    private const string CAMERATAG_UICAMERA   = "UICamera";

    private const string OBJECTPATH_LOWENERGYMODE        = "Canvas/Text_LowEngergyMode";
    private const string OBJECTPATH_INFORMATION          = "Canvas/Text_Information";
    private const string OBJECTPATH_GAMESTATE            = "Canvas/Text_GameState";
    private const string OBJECTPATH_INVENTORYFULL        = "Canvas/Text_InventoryFull";
    private const string OBJECTPATH_TIP                  = "Canvas/Text_Tip";

    private const string TEXTLOCAL_LOWENERGYMODE         = "optionLowEnergyMode";
    private const string TEXTLOCAL_INFORMATION           = "screensaverInformation";
    private const string TEXTLOCAL_GAMESTATEBATTLE       = "screensaverGameStateBattle";
    private const string TEXTLOCAL_GAMESTATELOADING      = "screensaverGameStateLoading";
    private const string TEXTLOCAL_INVENTORYFULL         = "inven_fullmsg";

    // Variables.
    private GameObject  m_kScreenSaverObject            = default(GameObject);
    private Transform   m_kScreenSaverTran              = default(Transform);

    // 컬링 마스크를 성공적으로 변경하기 위한 카메라를 모아 놓는다.
    private Dictionary<Camera, int> m_dicCameras        = default(Dictionary<Camera, int>);

    // UI
    private Text        m_kLowEnergyModeText            = default(Text);
    private Text        m_kInformationText              = default(Text);
    private Text        m_kGameStateText                = default(Text);
    private Text        m_kInventoryFullText            = default(Text);
    private Text        m_kTipText                      = default(Text);

    private GameObject  m_kInformationTextObject        = default(GameObject);
    private GameObject  m_kInventoryTextObject          = default(GameObject);

    /// <summary>
    /// Holds the last state passed to Switch; FindSceneCamera reads it to decide whether newly
    /// found cameras are blanked at once.
    /// </summary>
    private EScreenSaverState m_eState                  = default(EScreenSaverState);
    /// <summary>
    /// Seconds since the tip last changed; reset by Switch(OFF) and by ResetTipUpdateTime.
    /// </summary>
    private float      m_kTipUpdateTime                 = default(float);

    // Methods.
    public ScreenSaver(GameObject kScreenSaverObject)
    {
        m_kScreenSaverObject = kScreenSaverObject;
        // Init only caches the transform and creates the camera map; the text fields stay null
        // until SetUIObject runs.
        Init();
    }

    private void Init()
    {
        m_dicCameras                    = new Dictionary<Camera, int>();
        m_kScreenSaverTran              = m_kScreenSaverObject.transform;
    }

    public void SetUIObject()
    {
        string strTextLocal             = string.Empty;

        // Low Energy Mode Text.
        strTextLocal                    = CDataManager.m_LocalText[TEXTLOCAL_LOWENERGYMODE];
        SetTextObject(ref m_kLowEnergyModeText, OBJECTPATH_LOWENERGYMODE, strTextLocal);

        // Information Text.
        strTextLocal                    = CDataManager.m_LocalText[TEXTLOCAL_INFORMATION];
        SetTextObject(ref m_kInformationText, OBJECTPATH_INFORMATION, strTextLocal);
        m_kInformationTextObject        = m_kInformationText.gameObject;

        // GameState Text.
        strTextLocal                    = CDataManager.m_LocalText[TEXTLOCAL_GAMESTATEBATTLE];
        SetTextObject(ref m_kGameStateText, OBJECTPATH_GAMESTATE, strTextLocal);

        // InventoryFull Text.
        strTextLocal                    = CDataManager.m_LocalText[TEXTLOCAL_INVENTORYFULL];
        // Literal backslash-n sequences in the localized message become spaces so the message
        // shows on one line.
        strTextLocal                    = strTextLocal.Replace(TEXT_IGNORE_LINEFEED, TEXT_SPACE);
        SetTextObject(ref m_kInventoryFullText, OBJECTPATH_INVENTORYFULL, strTextLocal);
        m_kInventoryTextObject          = m_kInventoryFullText.gameObject;
        // 및 Bag이 가득 차서 게임이 불가하다는 메시지는 지속하여 보여주면 안된다.
        // 플레이어가 이용 할 수 있는 화면을 제공하는 것이므로 Update()문에서 메시지를 활성화/비활성화 시키도록 한다.
        ShowInventoryFull(false);

        // Tip Text.
        strTextLocal                    = GetTipText();
        SetTextObject(ref m_kTipText, OBJECTPATH_TIP, strTextLocal);
    }

    private void SetTextObject(ref Text kText, string strObjectPath, string strTextLocal)
    {
        // FindChild takes a slash-separated path below the overlay root; a missing child or Text
        // component makes the following lines throw.
        Transform kChild                = m_kScreenSaverTran.FindChild(strObjectPath);
        kText                           = kChild.GetComponent<Text>();
        kText.text                      = strTextLocal;
    }

    public void FindSceneCamera()
    {
        Camera[] akCamera               = Camera.allCameras;
        // The previous map is copied before clearing so masks saved while the saver was ON are not
        // lost.
        Dictionary<Camera, int> dicPrevCameras = new Dictionary<Camera, int>(m_dicCameras);
        ClearSceneCamera();

        foreach (Camera kCamera in akCamera)
        {
            if (kCamera.tag == CAMERATAG_MAINCAMERA ||
                kCamera.tag == CAMERATAG_UICAMERA)
            {
                // The mask is saved here, before any change, so RESTORE can put back the scene's
                // own value; a camera already blanked by the saver keeps its earlier saved mask.
                int nSavedMask;
                if (m_eState != EScreenSaverState.ON || !dicPrevCameras.TryGetValue(kCamera, out nSavedMask))
                    nSavedMask = kCamera.cullingMask;
                // For example, a camera with mask 5 found while OFF is saved as 5; if it is found
                // again while ON, after being set to 0, it keeps the saved 5 rather than 0.
                m_dicCameras.Add(kCamera, nSavedMask);
            }
        }

        if (m_eState == EScreenSaverState.ON)
        {
            // Cameras found while the saver is already on are blanked immediately.
            ChangeCullingMask(EScreenSaverCameraCulling.IGNORE);
        }
    }

    public void ClearSceneCamera()
    {
        m_dicCameras.Clear();
    }

    public void Switch(EScreenSaverState eState)
    {
        m_eState                        = eState;
        switch (m_eState)
        {
            case EScreenSaverState.ON:
            {
                m_kScreenSaverObject.SetActive(true);
                ChangeCullingMask(EScreenSaverCameraCulling.IGNORE);
            }
                break;
            case EScreenSaverState.OFF:
            {
                // Masks are restored from the values saved by FindSceneCamera, so cameras not
                // collected since the last clear keep whatever mask they have.
                ChangeCullingMask(EScreenSaverCameraCulling.RESTORE);
                m_kScreenSaverObject.SetActive(false);
                // Resetting the timer makes the next ON period wait a full five seconds before its
                // first tip change.
                m_kTipUpdateTime            = 0;
            }
                break;
        }
    }

    private void ChangeCullingMask(EScreenSaverCameraCulling eCameraCulling)
    {
        Camera kCamera                  = null;
        // NOT_CULLING_LAYER is 0, an empty mask, so a camera set to IGNORE renders no layers.
        int nCullingMask                = (int)NOT_CULLING_LAYER;
        foreach (KeyValuePair<Camera, int> kKeyValuePair in m_dicCameras)
        {
            kCamera                     = kKeyValuePair.Key;
            // Entries for cameras destroyed since they were collected are skipped, because Unity's
            // null comparison is true for destroyed objects.
            if (kCamera == null)
                continue;

            switch (eCameraCulling)
            {
                case EScreenSaverCameraCulling.IGNORE:
                {
                    nCullingMask    = (int)NOT_CULLING_LAYER;
                }
                    break;
                case EScreenSaverCameraCulling.RESTORE:
                {
                    nCullingMask    = kKeyValuePair.Value;
                }
                    break;
            }
            kCamera.cullingMask         = nCullingMask;
        }
    }

    public void Update()
    {
        // Tip Update.
        m_kTipUpdateTime                += Time.deltaTime;
        // With frames of about 0.02 seconds, the tip changes after roughly 250 frames; time past
        // five seconds is dropped rather than carried over.
        if (m_kTipUpdateTime >= TIP_UPDATE_TIME)
        {
            // Tip 텍스트 재설정.
            m_kTipText.text             = GetTipText();

            m_kTipUpdateTime            = 0;
        }

        // Inventory Full Update.
        bool bInventoryFull             = InventoryManager.instance.inventoryItems.Count >= UserManager.instance.m_CurPlayingCharInfo.m_ExtendInvenSlotCount ? true : false;
        ShowInventoryFull(bInventoryFull);
    }

    public void ResetTipUpdateTime()
    {
        m_kTipUpdateTime                = 0;
    }

    public void OnPossible(ELowEnergyModePossible ePossibleLowEnergyMode)
    {
        string strGameState             = string.Empty;
        // A value matching neither case sets the text to empty.
        switch (ePossibleLowEnergyMode)
        {
            case ELowEnergyModePossible.ENABLE: // 배틀.
            {
                strGameState            = CDataManager.m_LocalText[TEXTLOCAL_GAMESTATEBATTLE];
            }
                break;
            case ELowEnergyModePossible.DISABLE: // 로딩.
            {
                strGameState            = CDataManager.m_LocalText[TEXTLOCAL_GAMESTATELOADING];
            }
                break;
        }
        m_kGameStateText.text           = strGameState;
    }

    private void ShowInformation(bool bShow)
    {
        if (m_kInformationTextObject.activeSelf == bShow)
        {
            return;
        }
        m_kInformationTextObject.SetActive(bShow);
    }

    private void ShowInventoryFull(bool bShow)
    {
        // Checking activeSelf first means the per-frame call from Update only toggles the object
        // when the full state changes.
        if (m_kInventoryTextObject.activeSelf == bShow)
        {
            return;
        }
        m_kInventoryTextObject.SetActive(bShow);
    }

    private string GetTipText()
    {
        // [00ff00]을 없애 줍시다.
        int nIndex                      = Random.Range(0, CDataManager.m_TextLoadingTips.Count);
        // Random.Range with int bounds excludes the maximum, so nIndex can reach every tip; an
        // empty tip list makes this indexer throw.
        string strTipText               = CDataManager.m_TextLoadingTips[nIndex];
        // Both the colour start and end tags are stripped so the Text component shows no markup.
        strTipText                      = strTipText.Replace(TEXT_IGNORE_COLOR, TEXT_BLANK);
        strTipText                      = strTipText.Replace(TEXT_IGNORE_COLOR_END, TEXT_BLANK);

        return strTipText;
    }

    public void Close()
    {
        // Only forgets the cameras; it neither restores their masks nor hides the overlay.
        ClearSceneCamera();
    }
}
