namespace Seltalio.Common.HTTP
{
    /// <summary>
    /// HTTP status codes by name. A response's status is the code the server sent, so codes not
    /// named here still come through as their number.
    /// </summary>
    public enum HTTPStatus
    {
        OK                      = 200,
        BadRequest              = 400,
        Unauthorized            = 401,
        Forbidden               = 403,
        NotFound                = 404,
        MethodNotAllowed        = 405,
        NotAcceptable           = 406,
        Conflict                = 409,
        Gone                    = 410,
        PreconditionFailed      = 412,
        RequestEntityTooLarge   = 413,
        RequestUriTooLong       = 414,
        UnsupportedMediaType    = 415,
        NotImplemented          = 501,
        HTTPVersionNotSupported = 505
    }
}
