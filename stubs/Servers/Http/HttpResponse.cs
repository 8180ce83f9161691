// Stand-in HTTP listener (shared by the stand-in servers): the answer a route handler gives.
using System.Collections.Generic;
using System.Text;

public class HttpResponse
{
    public int Status = 200;
    public string ContentType = "application/octet-stream";
    public Dictionary<string, string> Headers = new Dictionary<string, string>();
    public byte[] Body = new byte[0];

    public HttpResponse()
    {
    }

    public HttpResponse(int status, string contentType, byte[] body)
    {
        Status = status;
        ContentType = contentType;
        Body = body;
    }

    public static HttpResponse Text(int status, string text)
    {
        return new HttpResponse(status, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(text));
    }
}
