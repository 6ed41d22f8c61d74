/// <summary>
/// Result of a file load: three failure codes from 0, then OK as 3.
/// </summary>
public enum LoadFileErrorCode
{
    NO_FILE = 0
  , NO_CONTENT
  , NO_VAILD_CONTENT
  , OK
}
