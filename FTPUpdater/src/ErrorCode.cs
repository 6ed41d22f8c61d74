/// <summary>
/// Failure codes numbered from zero; the first three share names and values with LoadFileErrorCode.
/// </summary>
public enum ErrorCode
{
    NO_FILE = 0
  , NO_CONTENT
  , NO_VAILD_CONTENT
  , NO_GAME_EXE
  , GAME_ALREADY_RUNNING
  , FTP_ALREADY_RUNNING
  , CANT_CONNECT_ISP_URL
  , CANT_DOWNLOAD_GAMEUPDATER
  , CANT_RUN_GAMEUPDATER_DIRECT
};
