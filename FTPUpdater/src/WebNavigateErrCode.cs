public enum WebNavigateErrCode
{
    /// <summary>
    /// Zero means success; every other value is a failure kind.
    /// </summary>
    NONE = 0  //성공
  , TIMEOUT   // Time over
  , ERROR     // navigate failed
  , NAVIGATION_CANCEL //navigation cancelled
  , OTHER   //other error
}
