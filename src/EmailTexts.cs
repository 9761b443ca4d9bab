namespace PelviMexUtilities
{
    /// <summary>
    /// The program's own e-mail wording: the subject and body each kind of document starts with,
    /// and the HTML wrapper put around a plain body when its HTML form is made. The subjects and
    /// bodies hold the placeholders of the matching EmailFields set (for example
    /// "&lt;invoice_num&gt;"), which the template fills when it is used.
    /// </summary>
    public static class Format
    {
        /// <summary>
        /// The closing lines shared by every default body.
        /// </summary>
        const string SIGNATURE =
            "Kind regards,\r\n" +
            "\r\n" +
            "<company_name>\r\n" +
            "<company_phone>\r\n" +
            "<company_email>";

        public const string DEFAULT_INVOICE_EMAIL_SUBJECT = "Invoice <invoice_num> from <company_name>";

        public const string DEFAULT_INVOICE_EMAIL_BODY =
            "Dear <contact>,\r\n" +
            "\r\n" +
            "Please find attached invoice <invoice_num> dated <invoice_date>.\r\n" +
            "The amount due is <balance>, payable by <due_date>.\r\n" +
            "\r\n" +
            SIGNATURE;

        // Receipts and reminders are filled with the invoice placeholders.
        public const string DEFAULT_RECEIPT_EMAIL_SUBJECT = "Receipt for invoice <invoice_num> from <company_name>";

        public const string DEFAULT_RECEIPT_EMAIL_BODY =
            "Dear <contact>,\r\n" +
            "\r\n" +
            "Thank you for your payment. Please find attached the receipt for invoice <invoice_num> dated <invoice_date>.\r\n" +
            "The balance still outstanding is <balance>.\r\n" +
            "\r\n" +
            SIGNATURE;

        public const string DEFAULT_REMINDER_EMAIL_SUBJECT = "Payment reminder: invoice <invoice_num> from <company_name>";

        public const string DEFAULT_REMINDER_EMAIL_BODY =
            "Dear <contact>,\r\n" +
            "\r\n" +
            "Our records show that invoice <invoice_num> dated <invoice_date> was due for payment by <due_date>, and that <balance> is still outstanding.\r\n" +
            "If you have already paid, please disregard this reminder.\r\n" +
            "\r\n" +
            SIGNATURE;

        public const string DEFAULT_QUOTE_EMAIL_SUBJECT = "Quote <quote_num> from <company_name>";

        public const string DEFAULT_QUOTE_EMAIL_BODY =
            "Dear <contact>,\r\n" +
            "\r\n" +
            "Please find attached our quote <quote_num> dated <quote_date>, for <quote_balance>.\r\n" +
            "\r\n" +
            SIGNATURE;

        public const string DEFAULT_ORDER_EMAIL_SUBJECT = "Purchase order <order_num> from <company_name>";

        public const string DEFAULT_ORDER_EMAIL_BODY =
            "Dear <customer_contact>,\r\n" +
            "\r\n" +
            "Please find attached our purchase order <order_num> dated <order_date>.\r\n" +
            "\r\n" +
            SIGNATURE;

        public const string DEFAULT_CREDIT_NOTE_EMAIL_SUBJECT = "Credit note <credit_note_num> from <company_name>";

        public const string DEFAULT_CREDIT_NOTE_EMAIL_BODY =
            "Dear <contact>,\r\n" +
            "\r\n" +
            "Please find attached credit note <credit_note_num> dated <credit_note_date>, for <credit_note_total>.\r\n" +
            "\r\n" +
            SIGNATURE;

        public const string DEFAULT_STATEMENT_EMAIL_SUBJECT = "Statement of account from <company_name>";

        public const string DEFAULT_STATEMENT_EMAIL_BODY =
            "Dear <contact>,\r\n" +
            "\r\n" +
            "Please find attached your statement of account dated <date>.\r\n" +
            "\r\n" +
            SIGNATURE;

        /// <summary>
        /// Opens the wrapper of an HTML body made from plain text. The plain text keeps its line
        /// breaks, and is shown in a plain sans-serif font.
        /// </summary>
        public const string HTML_EMAIL_TEMPLATE_BEFORE =
            "<div style=\"font-family: Arial, Helvetica, sans-serif; font-size: 10pt; white-space: pre-wrap;\">";

        /// <summary>
        /// Closes the wrapper opened by HTML_EMAIL_TEMPLATE_BEFORE.
        /// </summary>
        public const string HTML_EMAIL_TEMPLATE_AFTER = "</div>";
    }

    /// <summary>
    /// Texts used when e-mail templates are filled and stored: the line break of a plain value and
    /// what it becomes in an HTML body, and the column names of an e-mail template table.
    /// </summary>
    public static class FormatString
    {
        /// <summary>
        /// A line break in a plain value put into an HTML body...
        /// </summary>
        public const string PlainNewline = "\r\n";

        /// <summary>
        /// ...becomes this HTML line break, unless the value already holds one.
        /// </summary>
        public const string EmailNewline = "<br/>";

        public const string TableID = "ID";
        public const string TableCC = "CC";
        public const string TableBCC = "BCC";
        /// <summary>
        /// The plain body.
        /// </summary>
        public const string TableBodyText = "BodyText";
        /// <summary>
        /// The HTML body.
        /// </summary>
        public const string TableBody = "Body";
        public const string TableHTMLEnabled = "HTMLEnabled";
        public const string TableSubject = "Subject";
        public const string TableAttachment = "Attachment";
    }
}
