namespace TapjoyUnity
{
    /// <summary>
    /// Sample implementation of TapjoyRuntimeCallbacks to orchestrate callback operations.
    /// This class represents an optional integration point for Tapjoy parent applications.
    /// You may replace the contents of these functions, or write your own implementation entirely.
    /// Tapjoy will discover the first subclass of TapjoyRuntimeCallbacks it locates.
    /// You may change this behavior by modifying Tapjoy.cs line: 102
    ///  
    /// This class is a MonoBehaviour and can use Unity lifecycle callbacks such as:
    /// public void Awake()
    /// 
    /// See TapjoyRuntimeCallbacks for available methods
    /// 
    /// See Tapjoy.cs line: 102 to change the implementation of TapjoyRuntimeCallbacks to use
    /// </summary>
    public class TapjoyCallbacksSample : TapjoyRuntimeCallbacks
    {
        /// <summary>
        /// This class is accessible to the Unity SDK by default, just for demonstration
        /// This function provide Fyber's AdColony long UserId String value
        /// from the parent application.
        /// 
        /// Replace this with your application's User Identification at any time.
        /// 
        /// @Returns String - user ID
        /// </summary>
        public override string GetFyberUserId()
        {
            // Returns an empty id; replace this with the application's own user id when the
            // provider needs one.
            return string.Empty;
        }
    }
}
