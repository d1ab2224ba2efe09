using System.Net;

namespace Telnedex.Core.Entities.Responses;

/// <summary>
/// Base result of every client call: the HTTP-style status and, on failure, a message.
/// </summary>
public class TelnedexResult
{
    public HttpStatusCode StatusCode { get; set; }
    public string? Message { get; set; }
}
