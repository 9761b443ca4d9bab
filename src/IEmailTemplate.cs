namespace TelraDor
{
    /// <summary>
    /// The parts of an e-mail made from a template: addresses to copy to, subject, plain and HTML
    /// body, and the attachment. A template can be built from another one through these getters.
    /// </summary>
    public interface IEmailTemplate
    {
        string GetCC( );
        string GetBCC( );
        string GetSubject( );
        string GetBody( );
        string GetHtmlBody( );
        string GetAttachment( );
    }
}
