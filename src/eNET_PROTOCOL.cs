/// <summary>
/// Protocol ids are sent as a byte. Client and server must agree on the order, so append only.
/// </summary>
public enum eNET_PROTOCOL : byte
{
    eSTART_TEST,        //시작 테스트 메시지
    eREQUEST_LOGIN,     //서버 입장 요청

    //LobbyNetManager.cs 에도 정보처리 구조체 존재
}
