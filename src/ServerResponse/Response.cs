/*
 * JSON shape of the server-check reply, filled by checkIP.
 */
namespace ServerResponse
{
    [System.Serializable]
    public class Response
    {
        public int server_status;
        public string message;
    }
}
