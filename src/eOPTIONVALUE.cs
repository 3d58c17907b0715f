/// <summary>
/// NONE is 0, and the options are numbered 1 to 12 in order. A stored option index changes if a
/// member is inserted.
/// </summary>
public enum eOPTIONVALUE
{
    NONE = 0,

    // 구해야 하는 값
    OP_BG_VOL,                  // 배경 사운드 볼륨
    OP_FX_VOL,                  // 효과 사운드 볼륨
    OP_BG_MUTE,                 // 배경 사운드 음소거
    OP_FX_MUTE,                 // 효과 사운드 음소거
    OP_SCREENSLEEP,             // 화면 꺼짐 여부
    OP_VIBRATION,               // 진동 효과
    OP_NOTICE,                  // 푸시 알림
    OP_NOTICE_NIGHT_TIME,       // 야간 알림 제한
    OP_INVITE_RAID,             // 레이드 초대 승낙 설정
    OP_NOTICE_TICKET,           // 티켓 충전 알림
    OP_CAMERASHAKING,           // 카메라 쉐이킹
    OP_LOWENERGY_MODE,          // 배터리 절약 모드
}
