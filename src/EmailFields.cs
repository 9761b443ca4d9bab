using System.Collections.Generic;

namespace TelraDor
{
    /// <summary>
    /// The placeholders an e-mail template may hold, each with the name of the field that fills
    /// it: the key is the text written in the template, such as "&lt;invoice_num&gt;", and the
    /// value the field name, such as "invoice_num". Several keys may name the same field.
    /// </summary>
    public sealed class EmailFields : Dictionary<string, string>
    {
    }
}
