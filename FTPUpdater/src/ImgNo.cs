/// <summary>
/// Values are implicit from zero, so they work as indices into the skin image list. Inserting or
/// reordering members shifts every later index. Button pairs keep the D member directly before its
/// H member.
/// </summary>
public enum ImgNo
{
    // contract form
    CONTRACT_BG
  , ISP_BG
  , FTPFORM_BG

    // main, force update form
  , MAINFORM_BG
  , FORCEUPDATE_BG

    // exit form
  , EXIT_BG

    // buttons

    // agree
  , AGREE_BTN_D
  , AGREE_BTN_H

    // disagree
  , DISAGREE_BTN_D
  , DISAGREE_BTN_H

    // ok
  , OK_BTN_D
  , OK_BTN_H

    // account
  , ACCOUNT_BTN_D
  , ACCOUNT_BTN_H

    // offical
  , OFFICIAL_BTN_D
  , OFFICIAL_BTN_H

    // update
  , UPDATE_BTN_D
  , UPDATE_BTN_H

    // update - forcely mode
  , FORCEUPDATE_BTN_D
  , FORCEUPDATE_BTN_H

    // exit
  , EXIT_BTN_D
  , EXIT_BTN_H

    // run
  , RUN_BTN_D
  , RUN_BTN_H

    // progress bar
  , PROGRESS_BAR_A
  , PROGRESS_BAR_B

    // exit form
  , COMFIRM_BTN_D
  , COMFIRM_BTN_H

  , CANCEL_BTN_D
  , CANCEL_BTN_H
};
