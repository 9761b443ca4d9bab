/*
 * Builds the CC, BCC, subject, plain body and HTML body of an outgoing email from a stored
 * template, and fills placeholders such as "<company_name>" with company, customer, contact and
 * document values. The static Template overloads drive the usual path. Each one copies a default
 * template, calls LoadData to read the first entry of a table through CDataAccess, and then calls
 * ReplaceFields, which runs the matching PerformInstantReplace over every text field. An
 * EmailFields map from one of the *TemplateFields methods pairs each placeholder with a field
 * name, and the switch in PerformInstantReplace picks the value by that name. The HTML body is an
 * escaped, wrapped copy of the plain body, so its placeholders are matched in escaped form.
 * GetFromRow and AddToRow move the same fields to and from a DataRow.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using PelviMexDatabaseUtilities;
using PelviMexUtilities;

namespace TelraDor
{
    /// <summary>
    /// IEmailTemplate lets another instance serve as the source of defaults in the two-argument
    /// constructor. InterfaceData gives CDataAccess the row methods at the end of the class.
    /// </summary>
    public sealed class CPelviMexEmailTemplate : IEmailTemplate, InterfaceData
    {
        /// <summary>
        /// Holds the default template passed to the two-argument constructor. It is read only
        /// inside the constructors and is null after the other two.
        /// </summary>
        private IEmailTemplate emailTemplate = null;
        /// <summary>
        /// This flag is not copied from the default template, so it stays false after the
        /// two-argument constructor until GetFromRow or SetHtmlEnabled sets it.
        /// </summary>
        private bool itsHTMLEnabled;
        /// <summary>
        /// Starts at -1 in the empty and two-argument constructors, while the five-argument
        /// constructor leaves it at the int default of zero.
        /// </summary>
        private int itsID;
        /// <summary>
        /// CC and BCC can hold several comma-separated addresses. GetCC and GetBCC return a trimmed
        /// form with runs of commas collapsed, and AddToRow stores that form.
        /// </summary>
        private string itsCC = "";
        private string itsBCC = "";
        private string itsSubject = "";
        /// <summary>
        /// Plain-text body. Its placeholders are replaced in raw form, such as "&lt;notes&gt;".
        /// </summary>
        private string itsBody = "";
        /// <summary>
        /// HTML body, built by ConvertToHtml from the plain body or read from a row. When
        /// ConvertToHtml builds it, its angle brackets are escaped, so ReplaceFields searches it
        /// for "&amp;lt;notes&amp;gt;" rather than "&lt;notes&gt;".
        /// </summary>
        private string itsHTMLBody = "";
        /// <summary>
        /// Table name that SaveData and LoadData pass to CDataAccess. Only the two-argument
        /// constructor sets it to something other than empty.
        /// </summary>
        private string itsTableName = "";
        /// <summary>
        /// Copied from the default template or read from a row. This class only stores it, returns
        /// it and writes it back.
        /// </summary>
        private string itsAttachment = "";


        /// <summary>
        /// SetID and GetID also reach this property, and GetFromRow fills it from the table ID
        /// column.
        /// </summary>
        public int ID
        {
            get
            {
                return itsID;
            }

            set
            {
                itsID = value;
            }
        }

        // Unique and public constructors
        // Empty constructor stores default values

        public CPelviMexEmailTemplate(
            string CC,
            string BCC,
            string Subject,
            string Body,
            bool HtmlEnabled = false)
        {
            // Used by the Default*Template factories. The HTML body is derived from Body once,
            // here, so a later SetBody does not change it.
            emailTemplate = null;
            itsCC = CC;
            itsBCC = BCC;
            itsSubject = Subject;
            itsBody = Body;
            // Convert basic HTML to HTML from the given
            // plain text body
            itsHTMLBody = ConvertToHtml(Body);
            // HtmlEnabled defaults to false, and none of the Default*Template factories pass a
            // value for it.
            itsHTMLEnabled = HtmlEnabled;
            itsAttachment = "";
            // With an empty table name, any SaveData or LoadData call on this instance passes an
            // empty name to CDataAccess.
            itsTableName = "";
        }

        /// <summary>
        /// Every text field keeps its empty initial value until GetFromRow or the setters fill it.
        /// </summary>
        public CPelviMexEmailTemplate()
        {
            emailTemplate = null;
            this.ID = -1;
        }


        // Uses defaults from the default email template
        public CPelviMexEmailTemplate(CPelviMexEmailTemplate DefaultEmailTemplate,
                               string TableName)
        {
            // Each text value is copied from the default through its getter, including the already
            // built HTML body. CC and BCC therefore arrive in their trimmed, comma-collapsed form.
            // When the default is null, every field keeps its empty initial value.
            emailTemplate = DefaultEmailTemplate;
            this.ID = -1;
            if (emailTemplate != null)
            {
                itsCC = emailTemplate.GetCC();
                itsBCC = emailTemplate.GetBCC();
                itsBody = emailTemplate.GetBody();
                itsHTMLBody = emailTemplate.GetHtmlBody();
                itsSubject = emailTemplate.GetSubject();
                itsAttachment = emailTemplate.GetAttachment();
            }

            // The table name is set whether or not a default was given, so LoadData can still read
            // from the table into a template that has no defaults.
            itsTableName = TableName;
        }


        // Private methods

        // Replace the given arg in the string with the given text,
        // unless that text is already present in the string
        private string ReplaceArgIfMissing(
            string Str, 
            string ArgName, 
            string AlternateText)
        {
            // Look for the alternate text case insensitively
            int Found = Str.ToLower().IndexOf(AlternateText.ToLower());
            // The check covers the whole string, not each occurrence. If AlternateText appears
            // anywhere, in any letter case, no ArgName is replaced at all. For example, with
            // ArgName "x" and AlternateText "y", "axb" becomes "ayb", but "axbY" is returned
            // unchanged.
            if(Found == -1)
            {
                Str = Str.Replace(ArgName, AlternateText);
            }

            return Str;
        }

        /// <summary>
        /// The newline conversion applies only to values going into the HTML body. It turns
        /// FormatString.PlainNewline into FormatString.EmailNewline through ReplaceArgIfMissing, so
        /// a value that already holds an EmailNewline keeps its plain newlines. Plain-text fields
        /// get the value back as is.
        /// </summary>
        private string Sanitize(
            string Str,
            bool HtmlConv)
        {
            if(HtmlConv)
            {
                return ReplaceArgIfMissing(Str, FormatString.PlainNewline,
                                           FormatString.EmailNewline);
            }

            return Str;
        }

        /// <summary>
        /// Returns Str with each placeholder in Fields replaced. The values come from the invoice
        /// data, the Outstanding and TotalExPayments strings passed in already formatted, the
        /// contact, and the company settings in DataAccess. Receipts, reminders, invoices, quotes,
        /// orders and credit notes all use this overload through their own field maps.
        /// </summary>
        private string PerformInstantReplace(
            string Str, 
            CInvoiceData Data, 
            string Outstanding,
            string TotalExPayments, 
            ContactDetail Contact,
            CDataAccess DataAccess, 
            EmailFields Fields, 
            bool HtmlConvert = false)
        {
            // Look for date arg.
            // Either replace if found, or replace with default
            Str = DateExpander.ExpandString(DataAccess, Data.Date, Str);

            // Date expansion has already run on Str, based on Data.Date. In this loop each key is
            // a placeholder and its value a field name, and the switch chooses the source by that
            // name. Several placeholders can share a name, as "<credit_note_balance>" and
            // "<quote_balance>" both map to "balance". Names with no case here, such as "our_ref",
            // leave their placeholder in the text.
            foreach (var key in Fields.Keys)
            {
                // For the HTML body, the placeholder is escaped the same way ConvertToHtml escaped
                // the body text, so "<notes>" is searched as "&lt;notes&gt;". Plain fields search
                // for the key as it is.
                string ReplaceWith = HtmlConvert ? key.Replace("<", "&lt;").Replace(">", "&gt;") : key;

                // Each key has its own try block. A failure on one field, such as a null contact
                // or customer, leaves that placeholder unchanged because the assignment is never
                // reached, and the loop moves on to the next key.
                try
                {
                    // What is the field name corresponding to the current key
                    switch (Fields[key])
                    {
                        // Outstanding and TotalExPayments are inserted without Sanitize, so they
                        // get no newline conversion even in the HTML body.
                        case ("balance"):


                            Str = Str.Replace(ReplaceWith, Outstanding);
                            break;


                        case ("total"):

                            Str = Str.Replace(ReplaceWith, TotalExPayments);
                            break;


                        case ("company_name"):

                            Str = Str.Replace(ReplaceWith, Sanitize(DataAccess.CompanyData.Name, HtmlConvert));
                            break;


                        // All four document-date names resolve to Data.Date in the company date
                        // format. This lets one switch serve the field map of every document type.
                        case ("invoice_date"):
                        case ("quote_date"):
                        case ("cnote_date"):
                        case ("order_date"):

                            Str = Str.Replace(ReplaceWith, PelviMexUtilities.CDateFormatter.DateToString(DataAccess.CompanyData.DateFormat, 
                                                                        Data.Date));
                            break;

                        // The document number for every type comes from Data.InvoiceID.
                        case ("invoice_num"):
                        case ("cnote_num"):
                        case ("quote_num"):
                        case ("order_num"):

                            Str = Str.Replace(ReplaceWith, Sanitize(Data.InvoiceID, HtmlConvert));
                            break;


                        case ("company_address"):

                            Str = Str.Replace(ReplaceWith, Sanitize(DataAccess.CompanyData.Address, HtmlConvert));
                            break;


                        case ("company_website"):

                            Str = Str.Replace(ReplaceWith, Sanitize(
                                                                    DataAccess.CompanyData.Website,
                                                                    HtmlConvert));
                            break;


                        case ("company_email"):

                            Str = Str.Replace(ReplaceWith, Sanitize(DataAccess.CompanyData.EmailAddress, HtmlConvert));
                            break;


                        case ("company_phone"):

                            Str = Str.Replace(ReplaceWith, Sanitize(DataAccess.CompanyData.PhoneNumber, HtmlConvert));
                            break;


                        case ("company_mobile"):

                            Str = Str.Replace(ReplaceWith, Sanitize(
                                                                    DataAccess.CompanyData.MobileNumber,
                                                                    HtmlConvert));
                            break;


                        case ("company_fax"):

                            Str = Str.Replace(ReplaceWith, Sanitize(
                                                                    DataAccess.CompanyData.FaxNumber,
                                                                    HtmlConvert));
                            break;


                        case ("notes"):

                            Str = Str.Replace(ReplaceWith, Sanitize(
                                                                    Data.Notes,
                                                                    HtmlConvert));
                            break;


                        case ("payment_terms"):

                            // Quotes and orders insert their own term text. Otherwise TermType 0
                            // inserts PaymentTerm as a number string, and any other TermType
                            // inserts the formatted due date. For example, an invoice with
                            // TermType 0 and PaymentTerm 30 gets "30".
                            if(true == (Data.IsQuote || Data.IsOrder))
                            {
                                Str = Str.Replace(ReplaceWith, Sanitize(
                                                                        Data.QuoteTerm,
                                                                        HtmlConvert));
                            }
                            else if(Data.TermType == 0)
                            {
                                Str = Str.Replace(ReplaceWith, Sanitize(Data.PaymentTerm.ToString(), HtmlConvert));
                            }
                            else
                            {
                                Str = Str.Replace(ReplaceWith, PelviMexUtilities.CDateFormatter.DateToString(
                                                                           DataAccess.CompanyData.DateFormat, Data.DueDate));
                            }
                            break;


                        case ("due_date"):
                            
                            // Dates are formatted but not passed through Sanitize.
                            Str = Str.Replace(ReplaceWith, PelviMexUtilities.CDateFormatter.DateToString(DataAccess.CompanyData.DateFormat, Data.DueDate));
                            break;


                        // The order map uses the bill_ and customer_ names. They share cases with
                        // the invoice names, so both sets resolve to the same values.
                        case ("recipient"):
                        case ("bill_company"):

                            Str = Str.Replace(ReplaceWith, Sanitize(
                                                                    Data.CustomerData.CompanyName,
                                                                    HtmlConvert));
                            break;

                        case ("contact"):
                        case ("customer_contact"):

                            // The contact values come from the Contact argument, not from Data. A
                            // null Contact throws on each of these cases, and the try block
                            // catches it.
                            Str = Str.Replace(ReplaceWith, Sanitize(
                                                                    Contact.ContactName,
                                                                    HtmlConvert));
                            break;


                        case ("title"):
                        case ("customer_title"):

                            Str = Str.Replace(ReplaceWith, Sanitize(
                                                                    Contact.Title,
                                                                    HtmlConvert));
                            break;


                        case ("firstname"):
                        case ("customer_fname"):

                            Str = Str.Replace(ReplaceWith,
                                Sanitize(Contact.FirstName,
                                    HtmlConvert)
                            );
                            break;


                        case ("lastname"):
                        case ("customer_lname"):

                            Str = Str.Replace(ReplaceWith, Sanitize(
                                                                    Contact.LastName,
                                                                    HtmlConvert));
                            break;


                        // Here the address comes from Data.CustomerData, while the statement
                        // overloads take it from their separate Customer argument.
                        case ("bill_address"):
                        case ("customer_address"):

                            Str = Str.Replace(ReplaceWith, Sanitize(
                                                                    Data.CustomerData.Address,
                                                                    HtmlConvert));
                            break;
                    }
                }
                catch (Exception) { /* Quietly continue on exception */ }
            }

            // Returns Str with whatever replacements succeeded. Placeholders that failed or had no
            // case stay as written.
            return Str;
        }

        /// <summary>
        /// Statement counterpart of the invoice overload. It has no date expansion pass, and it
        /// handles only company values, the statement date, and customer and contact names.
        /// Customer values come from the Customer argument.
        /// </summary>
        private string PerformInstantReplace(
            string Str, 
            CCustomerStatement Data, 
            CCustomerData Customer,
            ContactDetail Contact, 
            CDataAccess DataAccess, 
            EmailFields Fields, 
            bool HtmlConvert = false)
        {
            foreach (var key in Fields.Keys)
            {
                // Same escaping rule as the invoice overload. When the map holds "<date>", the
                // HTML body is searched for "&lt;date&gt;".
                string ReplaceWith = HtmlConvert ? key.Replace("<", "&lt;").Replace(">", "&gt;") : key;

                // Failures are caught per key here as well, so one bad field does not stop the
                // rest.
                try
                {
                    // What is the field name corresponding to the current key
                    switch (Fields[key])
                    {          

                        case ("company_name"):

                            Str = Str.Replace(ReplaceWith, Sanitize(
                                                                DataAccess.CompanyData.Name,
                                                                HtmlConvert));
                            break;


                        case ("company_address"):

                            Str = Str.Replace(ReplaceWith, Sanitize(
                                                                DataAccess.CompanyData.Address,
                                                                HtmlConvert));
                            break;


                        case ("company_website"):

                            Str = Str.Replace(ReplaceWith, Sanitize(
                                                                DataAccess.CompanyData.Website,
                                                                HtmlConvert));
                            break;


                        case ("company_email"):

                            Str = Str.Replace(ReplaceWith, Sanitize(
                                                                DataAccess.CompanyData.EmailAddress,
                                                                HtmlConvert));
                            break;


                        case ("company_phone"):

                            Str = Str.Replace(ReplaceWith, Sanitize(
                                                                DataAccess.CompanyData.PhoneNumber,
                                                                HtmlConvert));
                            break;


                        case ("company_mobile"):

                            Str = Str.Replace(ReplaceWith, Sanitize(
                                                                DataAccess.CompanyData.MobileNumber,
                                                                HtmlConvert));
                            break;


                        case ("company_fax"):

                            Str = Str.Replace(ReplaceWith, Sanitize(
                                                                DataAccess.CompanyData.FaxNumber,
                                                                HtmlConvert));
                            break;


                        // document_date is the name that StatementTemplateFields gives to
                        // "<date>". It reads Data.StatementDate.
                        case ("document_date"):

                            Str = Str.Replace(ReplaceWith, PelviMexUtilities.CDateFormatter.DateToString(
                                                                       DataAccess.CompanyData.DateFormat, Data.StatementDate));
                            break;


                        case ("recipient"):

                            // The recipient is the company name of the Customer argument.
                            Str = Str.Replace(ReplaceWith, Sanitize(Customer.CompanyName, HtmlConvert));
                            break;

                            
                        case ("contact"):

                            Str = Str.Replace(ReplaceWith, Sanitize(Contact.ContactName,
                                                                HtmlConvert));
                            break;


                        case ("title"):

                            Str = Str.Replace(ReplaceWith, Sanitize(Contact.Title, HtmlConvert));
                            break;


                        case ("firstname"):

                            Str = Str.Replace(ReplaceWith,
                                Sanitize(Contact.FirstName,
                                    HtmlConvert)
                            );
                            break;


                        case ("lastname"):

                            Str = Str.Replace(ReplaceWith, Sanitize(
                                                                Contact.LastName,
                                                                HtmlConvert));
                            break;


                        case ("bill_address"):

                            Str = Str.Replace(ReplaceWith, Sanitize(Customer.Address,
                                                                HtmlConvert));
                            break;

                    }
                }
                catch (Exception) { /* Quietly continue on exception */ }
            }

            // Placeholders for names without a case, such as "notes" or "balance", are left in the
            // text.
            return Str;
        }


        /// <summary>
        /// Has the same cases as the CCustomerStatement overload and differs only in the statement
        /// type it reads for document_date.
        /// </summary>
        private string PerformInstantReplace(
            string Str, 
            CCustomerStatementDateRange Data, 
            CCustomerData Customer,
            ContactDetail Contact, 
            CDataAccess DataAccess, 
            EmailFields Fields, 
            bool HtmlConvert = false)
        {
            foreach (var key in Fields.Keys)
            {
                string ReplaceWith = HtmlConvert ? key.Replace("<", "&lt;").Replace(">", "&gt;") : key;

                try
                {
                    // What is the field name corresponding to the current key
                    switch (Fields[key])
                    {

                        case ("company_name"):

                            Str = Str.Replace(ReplaceWith, Sanitize(
                                                                DataAccess.CompanyData.Name,
                                                                HtmlConvert));
                            break;


                        case ("company_address"):

                            Str = Str.Replace(ReplaceWith, Sanitize(
                                                                DataAccess.CompanyData.Address,
                                                                HtmlConvert));
                            break;


                        case ("company_website"):

                            Str = Str.Replace(ReplaceWith, Sanitize(
                                                                DataAccess.CompanyData.Website,
                                                                HtmlConvert));
                            break;


                        case ("company_email"):

                            Str = Str.Replace(ReplaceWith, Sanitize(
                                                                DataAccess.CompanyData.EmailAddress,
                                                                HtmlConvert));
                            break;


                        case ("company_phone"):

                            Str = Str.Replace(ReplaceWith, Sanitize(
                                                                DataAccess.CompanyData.PhoneNumber,
                                                                HtmlConvert));
                            break;


                        case ("company_mobile"):

                            Str = Str.Replace(ReplaceWith, Sanitize(
                                                                DataAccess.CompanyData.MobileNumber,
                                                                HtmlConvert));
                            break;


                        case ("company_fax"):

                            Str = Str.Replace(ReplaceWith, Sanitize(
                                                                DataAccess.CompanyData.FaxNumber,
                                                                HtmlConvert));
                            break;


                        case ("document_date"):

                            // Reads StatementDate from the date-range statement.
                            Str = Str.Replace(ReplaceWith, PelviMexUtilities.CDateFormatter.DateToString(
                                                                       DataAccess.CompanyData.DateFormat, Data.StatementDate));
                            break;


                        case ("recipient"):

                            Str = Str.Replace(ReplaceWith, Sanitize(Customer.CompanyName,
                                                                HtmlConvert));
                            break;


                        case ("contact"):

                            Str = Str.Replace(ReplaceWith, Sanitize(Contact.ContactName,
                                                                HtmlConvert));
                            break;


                        case ("title"):

                            Str = Str.Replace(ReplaceWith, Sanitize(Contact.Title,
                                                                HtmlConvert));
                            break;


                        case ("firstname"):

                            Str = Str.Replace(ReplaceWith,
                                Sanitize(Contact.FirstName,
                                    HtmlConvert)
                            );
                            break;


                        case ("lastname"):

                            Str = Str.Replace(ReplaceWith, Sanitize(Contact.LastName,
                                                                HtmlConvert));
                            break;


                        case ("bill_address"):

                            Str = Str.Replace(ReplaceWith, Sanitize(Customer.Address,
                                                                HtmlConvert));
                            break;

                    }
                }
                catch (Exception) { /* Quietly continue on exception */ }
            }

            // Returns the text with every handled placeholder filled.
            return Str;
        }

        // Static methods


        //
        // Create an empty but well constructed email template
        //
        public static CPelviMexEmailTemplate DefaultReceiptTemplate()
        {
            // Each Default*Template factory builds the same way: empty CC and BCC, the matching
            // subject and body constants from Format, HTML off, and an HTML body converted from
            // that default body.
            return new CPelviMexEmailTemplate("",
                                      "",
                                      Format.DEFAULT_RECEIPT_EMAIL_SUBJECT,
                                      Format.DEFAULT_RECEIPT_EMAIL_BODY);
        }

        public static CPelviMexEmailTemplate DefaultReminderTemplate()
        {
            // Reminder defaults use the reminder subject and body constants.
            // ReminderTemplateFields gives them the invoice placeholders.
            return new CPelviMexEmailTemplate("",
                                      "",
                                      Format.DEFAULT_REMINDER_EMAIL_SUBJECT,
                                      Format.DEFAULT_REMINDER_EMAIL_BODY);
        }

        // Create an empty but well constructed email template
        public static CPelviMexEmailTemplate DefaultInvoiceTemplate()
        {
            // Invoice defaults. The receipt and reminder templates share this template's field
            // map.
            return new CPelviMexEmailTemplate("", 
                                      "",
                                      Format.DEFAULT_INVOICE_EMAIL_SUBJECT,
                                      Format.DEFAULT_INVOICE_EMAIL_BODY);
        }

        public static CPelviMexEmailTemplate DefaultQuoteTemplate()
        {
            return new CPelviMexEmailTemplate("",
                                      "",
                                      Format.DEFAULT_QUOTE_EMAIL_SUBJECT,
                                      Format.DEFAULT_QUOTE_EMAIL_BODY);
        }

        public static CPelviMexEmailTemplate DefaultOrderTemplate()
        {
            // Order defaults. Their bodies pair with OrderTemplateFields, which uses the customer_
            // and bill_ placeholders.
            return new CPelviMexEmailTemplate("",
                                      "",
                                      Format.DEFAULT_ORDER_EMAIL_SUBJECT,
                                      Format.DEFAULT_ORDER_EMAIL_BODY);
        }

        public static CPelviMexEmailTemplate DefaultCreditNoteTemplate()
        {
            return new CPelviMexEmailTemplate("",
                                      "",
                                      Format.DEFAULT_CREDIT_NOTE_EMAIL_SUBJECT,
                                      Format.DEFAULT_CREDIT_NOTE_EMAIL_BODY);
        }

        public static CPelviMexEmailTemplate DefaultStatementTemplate()
        {
            // Statement defaults. These are filled by the statement overloads, which handle
            // "<date>" but not invoice fields.
            return new CPelviMexEmailTemplate("",
                                      "",
                                      Format.DEFAULT_STATEMENT_EMAIL_SUBJECT,
                                      Format.DEFAULT_STATEMENT_EMAIL_BODY);
        }

        //
        // Create an email template with defaults set by the settings
        //
        public static CPelviMexEmailTemplate Template(CInvoiceData Data, 
                                                string Outstanding, 
                                                string TotalExPayments, 
                                                ContactDetail Contact,
                                                CDataAccess DataAccess, 
                                                CPelviMexEmailTemplate DefaultTemplate,
                                                EmailFields Fields, 
                                                string Table)
        {
            // Defaults are copied first. LoadData then reads the first entry of Table into this
            // instance through DataAccess, and replacement runs last so that it acts on whatever
            // text loading leaves. Replacing before loading would leave any loaded text with its
            // raw placeholders.
            CPelviMexEmailTemplate Result = new CPelviMexEmailTemplate(DefaultTemplate,
                                                            Table);
            Result.LoadData(DataAccess);

            Result.ReplaceFields(Data, Outstanding, TotalExPayments, Contact, 
                                    DataAccess, Fields);

            return Result;
        }

        public static CPelviMexEmailTemplate Template(CCustomerStatement Data, 
                                                CCustomerData Customer,
                                                CDataAccess DataAccess, 
                                                CPelviMexEmailTemplate DefaultTemplate,
                                                EmailFields Fields, 
                                                string Table)
        {
            // Same order as the invoice overload: copy the defaults, load, then replace.
            CPelviMexEmailTemplate Result = new CPelviMexEmailTemplate(DefaultTemplate,
                                                            Table);
            Result.LoadData(DataAccess);

            // The contact is not a parameter here but comes from Customer.TopContact(DataAccess,
            // 1). A null Customer throws at this call, outside the per-key try blocks.
            Result.ReplaceFields(Data, Customer,
                                    Customer.TopContact(DataAccess, 1),
                                    DataAccess, Fields);

            return Result;
        }

        public static CPelviMexEmailTemplate Template(CCustomerStatementDateRange Data, 
                                                CCustomerData Customer,
                                                CDataAccess DataAccess, 
                                                CPelviMexEmailTemplate DefaultTemplate,
                                                EmailFields Fields, 
                                                string Table)
        {
            CPelviMexEmailTemplate Result = new CPelviMexEmailTemplate(DefaultTemplate,
                                                            Table);
            Result.LoadData(DataAccess);

            // As in the CCustomerStatement overload, the contact comes from Customer.TopContact,
            // and a null Customer throws before any replacement starts.
            Result.ReplaceFields(Data, Customer,
                                    Customer.TopContact(DataAccess, 1),
                                    DataAccess, Fields);

            return Result;
        }

        // Replaces all fields in the template with the given data
        //   Data combines invoice items and received payments
        //   Contact holds the contact person details for the invoice's customer
        public void ReplaceFields(CInvoiceData Data, 
                                string Outstanding, 
                                string TotalExPayments, 
                                ContactDetail Contact,
                                CDataAccess DataAccess, 
                                EmailFields Fields)
        {
            // Each text field is processed on its own. CC and BCC go through the same replacement,
            // so a placeholder such as "<company_email>" in the CC line becomes the company
            // address. Only the HTML body pass sets HtmlConvert, so only that pass uses escaped
            // placeholders and newline conversion.
            itsBCC = PerformInstantReplace(itsBCC, Data, Outstanding, 
                                           TotalExPayments, Contact, DataAccess, 
                                           Fields);

            itsCC = PerformInstantReplace(itsCC, Data, Outstanding,
                                          TotalExPayments, Contact, DataAccess, 
                                          Fields);

            itsSubject = PerformInstantReplace(itsSubject, Data, Outstanding,
                                               TotalExPayments, Contact, DataAccess, 
                                               Fields);

            itsBody = PerformInstantReplace(itsBody, Data, Outstanding, 
                                            TotalExPayments, Contact, 
                                            DataAccess, Fields);

            // The true argument makes the escaped placeholders match the escaped HTML body.
            itsHTMLBody = PerformInstantReplace(itsHTMLBody, Data, 
                                                Outstanding, TotalExPayments, 
                                                Contact, DataAccess, Fields, 
                                                true);
        }

        public void ReplaceFields(CCustomerStatement Data, 
                                CCustomerData Customer, 
                                ContactDetail Contact,
                                CDataAccess DataAccess, 
                                EmailFields Fields)
        {
            // Statement version of the same five passes, again with HtmlConvert set only for the
            // HTML body.
            itsBCC = PerformInstantReplace(itsBCC, Data, Customer, Contact,
                                                  DataAccess, Fields);

            itsCC = PerformInstantReplace(itsCC, Data, Customer, Contact, 
                                                 DataAccess, Fields);

            itsSubject = PerformInstantReplace(itsSubject, Data, Customer,
                                                      Contact, DataAccess, Fields);

            itsBody = PerformInstantReplace(itsBody, Data, Customer, Contact, 
                                                   DataAccess, Fields);

            itsHTMLBody = PerformInstantReplace(itsHTMLBody, Data, Customer,
                                                     Contact, DataAccess, Fields,
                                                      true);
        }

        public void ReplaceFields(CCustomerStatementDateRange Data, CCustomerData Customer, ContactDetail Contact,
                                CDataAccess DataAccess, EmailFields Fields)
        {
            // Date-range version. It differs from the statement version only in which
            // PerformInstantReplace overload the Data type selects.
            itsBCC = PerformInstantReplace(itsBCC, Data, Customer, Contact,
                                                  DataAccess, Fields);

            itsCC = PerformInstantReplace(itsCC, Data, Customer, Contact, 
                                                 DataAccess, Fields);

            itsSubject = PerformInstantReplace(itsSubject, Data, Customer,
                                                      Contact, DataAccess, Fields);

            itsBody = PerformInstantReplace(itsBody, Data, Customer, Contact, 
                                                   DataAccess, Fields);

            itsHTMLBody = PerformInstantReplace(itsHTMLBody, Data, Customer,
                                                     Contact, DataAccess, Fields,
                                                      true);
        }


        /// <summary>
        /// Receipts and reminders reuse the invoice field map, so their templates accept exactly
        /// the invoice placeholders.
        /// </summary>
        public static EmailFields ReceiptTemplateFields()
        {
            return InvoiceTemplateFields();
        }

        public static EmailFields ReminderTemplateFields()
        {
            return InvoiceTemplateFields();
        }

        /// <summary>
        /// Keys are placeholder text as written in templates, and values are the names
        /// PerformInstantReplace switches on. A new placeholder needs both an entry here and a case
        /// in the switch to be filled.
        /// </summary>
        public static EmailFields InvoiceTemplateFields()
        {
            EmailFields Results = new EmailFields();

            Results.Add("<company_name>", "company_name");
            Results.Add("<invoice_date>", "invoice_date");
            Results.Add("<invoice_num>", "invoice_num");
            Results.Add("<company_address>", "company_address");
            Results.Add("<company_website>", "company_website");
            Results.Add("<company_email>", "company_email");
            Results.Add("<company_phone>", "company_phone");
            Results.Add("<company_mobile>", "company_mobile");
            Results.Add("<company_fax>", "company_fax");
            Results.Add("<notes>", "notes");
            Results.Add("<payment_terms>", "payment_terms");
            Results.Add("<due_date>", "due_date");
            Results.Add("<recipient>", "recipient");
            Results.Add("<contact>", "contact");
            Results.Add("<title>", "title");
            Results.Add("<firstname>", "firstname");
            Results.Add("<lastname>", "lastname");
            Results.Add("<bill_address>", "bill_address");
            Results.Add("<balance>", "balance");
            // The five configurable-field entries have no case in any switch, so their
            // placeholders stay in the text after replacement. The last three map to names unlike
            // their keys, for example "<configurable_fields4>" to "our_ref".
            Results.Add("<configurable_fields1>", "configurable_fields1");
            Results.Add("<configurable_fields2>", "configurable_fields2");
            Results.Add("<configurable_fields3>", "contact_person");
            Results.Add("<configurable_fields4>", "our_ref");
            Results.Add("<configurable_fields5>", "their_ref");

            
            return Results;
        }

        /// <summary>
        /// Credit notes have their own date and number placeholders, mapped to cnote_date and
        /// cnote_num. This map has no payment_terms or due_date entry.
        /// </summary>
        public static EmailFields CreditNoteTemplateFields()
        {
            EmailFields Results = new EmailFields();

            Results.Add("<company_name>", "company_name");
            Results.Add("<credit_note_date>", "cnote_date");
            Results.Add("<credit_note_num>", "cnote_num");
            Results.Add("<company_address>", "company_address");
            Results.Add("<company_website>", "company_website");
            Results.Add("<company_email>", "company_email");
            Results.Add("<company_phone>", "company_phone");
            Results.Add("<company_mobile>", "company_mobile");
            Results.Add("<company_fax>", "company_fax");
            Results.Add("<notes>", "notes");
            Results.Add("<recipient>", "recipient");
            Results.Add("<contact>", "contact");
            Results.Add("<title>", "title");
            Results.Add("<firstname>", "firstname");
            Results.Add("<lastname>", "lastname");
            Results.Add("<bill_address>", "bill_address");
            Results.Add("<credit_note_balance>", "balance");
            // Among these maps, only this one carries the "total" name, which inserts
            // TotalExPayments unchanged.
            Results.Add("<credit_note_total>", "total");
            Results.Add("<configurable_fields1>", "configurable_fields1");
            Results.Add("<configurable_fields2>", "configurable_fields2");
            Results.Add("<configurable_fields3>", "contact_person");
            Results.Add("<configurable_fields4>", "our_ref");
            Results.Add("<configurable_fields5>", "their_ref");

            return Results;
        }

        /// <summary>
        /// The quote map has payment_terms but no due_date. For a quote, payment_terms yields
        /// Data.QuoteTerm.
        /// </summary>
        public static EmailFields QuoteTemplateFields()
        {
            EmailFields Results = new EmailFields();

            Results.Add("<company_name>", "company_name");
            Results.Add("<quote_date>", "quote_date");
            Results.Add("<quote_num>", "quote_num");
            Results.Add("<company_address>", "company_address");
            Results.Add("<company_website>", "company_website");
            Results.Add("<company_email>", "company_email");
            Results.Add("<company_phone>", "company_phone");
            Results.Add("<company_mobile>", "company_mobile");
            Results.Add("<company_fax>", "company_fax");
            Results.Add("<notes>", "notes");
            Results.Add("<payment_terms>", "payment_terms");
            Results.Add("<recipient>", "recipient");
            Results.Add("<contact>", "contact");
            Results.Add("<title>", "title");
            Results.Add("<firstname>", "firstname");
            Results.Add("<lastname>", "lastname");
            Results.Add("<bill_address>", "bill_address");
            Results.Add("<quote_balance>", "balance");
            Results.Add("<configurable_fields1>", "configurable_fields1");
            Results.Add("<configurable_fields2>", "configurable_fields2");
            Results.Add("<configurable_fields3>", "contact_person");
            Results.Add("<configurable_fields4>", "our_ref");
            Results.Add("<configurable_fields5>", "their_ref");

            return Results;
        }

        /// <summary>
        /// The order map uses bill_company and the customer_ names in place of recipient, contact,
        /// title, firstname, lastname and bill_address. These reach the same values through the
        /// shared switch cases.
        /// </summary>
        public static EmailFields OrderTemplateFields()
        {
            EmailFields Results = new EmailFields();

            Results.Add("<company_name>", "company_name");
            Results.Add("<order_date>", "order_date");
            Results.Add("<order_num>", "order_num");
            Results.Add("<company_address>", "company_address");
            Results.Add("<company_website>", "company_website");
            Results.Add("<company_email>", "company_email");
            Results.Add("<company_phone>", "company_phone");
            Results.Add("<company_mobile>", "company_mobile");
            Results.Add("<company_fax>", "company_fax");
            Results.Add("<notes>", "notes");
            Results.Add("<payment_terms>", "payment_terms");
            Results.Add("<bill_company>", "bill_company");
            Results.Add("<customer_contact>", "customer_contact");
            Results.Add("<customer_title>", "customer_title");
            Results.Add("<customer_fname>", "customer_fname");
            Results.Add("<customer_lname>", "customer_lname");
            Results.Add("<customer_address>", "customer_address");
            Results.Add("<order_balance>", "balance");
            Results.Add("<configurable_fields1>", "configurable_fields1");
            Results.Add("<configurable_fields2>", "configurable_fields2");
            Results.Add("<configurable_fields3>", "contact_person");
            Results.Add("<configurable_fields4>", "our_ref");
            Results.Add("<configurable_fields5>", "their_ref");

            return Results;
        }

        /// <summary>
        /// The statement map has no document number, balance, notes or terms. Its "&lt;date&gt;"
        /// maps to document_date, which only the two statement overloads handle.
        /// </summary>
        public static EmailFields StatementTemplateFields()
        {
            EmailFields Results = new EmailFields();

            Results.Add("<company_name>", "company_name");
            Results.Add("<company_address>", "company_address");
            Results.Add("<company_website>", "company_website");
            Results.Add("<company_email>", "company_email");
            Results.Add("<company_phone>", "company_phone");
            Results.Add("<company_mobile>", "company_mobile");
            Results.Add("<company_fax>", "company_fax");
            Results.Add("<date>", "document_date");
            Results.Add("<recipient>", "recipient");
            Results.Add("<contact>", "contact");
            Results.Add("<title>", "title");
            Results.Add("<firstname>", "firstname");
            Results.Add("<lastname>", "lastname");
            Results.Add("<bill_address>", "bill_address");

            return Results;
        }

        // Utility routine
        // Converts any basic HTML symbols to their full HTML equivalents
        private static string ConvertToHtml(string Data)
        {               
            // Angle brackets in the body are escaped before the wrapper is added, so the wrapper's
            // own tags stay markup. For example, "a<b" becomes "a&lt;b".
            Data = Data.Replace("<", "&lt;");
            Data = Data.Replace(">", "&gt;");

            // Now save it as html
            Data = "<HTML>" + Data + "</HTML>";
            // The escaped body is wrapped first in HTML tags and then placed between the fixed
            // before and after fragments from Format.
            Data = Format.HTML_EMAIL_TEMPLATE_BEFORE + Data
                + Format.HTML_EMAIL_TEMPLATE_AFTER;

            // Convert to well-formed xml (to sort out broken links & similar)
            string Xml = HtmlToXmlEmbedded.HtmlToXml(Data).TheXml;

            // Returns the XML text produced by HtmlToXmlEmbedded, not the wrapped string itself.
            return Xml;
        }


        //
        // Database routines
        //

        public void SaveData(CDataAccess DataAccess)
        {
            // Writes this instance as the first entry of the table named by itsTableName through
            // CDataAccess.
            DataAccess.SaveItemAsFirstEntry(this, itsTableName);
        }

        public void LoadData(CDataAccess DataAccess)
        {
            // Reads the first entry of the table named by itsTableName into this instance through
            // CDataAccess.
            DataAccess.GetFirstEntry(this, itsTableName);
        }

        // Accessors and mutators
        public string GetCC()
        {
            // Leading and trailing whitespace is trimmed. One Replace pass only shortens a run of
            // commas, so the loop repeats until no pair is left. For example, "a,,,b" becomes
            // "a,,b" and then "a,b".
            string Result = itsCC.Trim();
            Result = Result.Replace(",", ",");

            // Remove double-commas, before addresses are parsed by C# Mail routines
            while (Result.Contains(",,"))
            {
                Result = Result.Replace(",,", ",");
            }

            return Result;
        }

        public void SetCC(string Val)
        {
            itsCC = Val;
        }


        /// <summary>
        /// Same trimming and comma collapsing as GetCC. For example, "x@y,,,,z@w" becomes "x@y,z@w"
        /// after two passes.
        /// </summary>
        public string GetBCC()
        {
            string Result = itsBCC.Trim();
            Result = Result.Replace(",", ",");

            // Remove double-commas, before addresses are parsed by C# Mail routines
            while (Result.Contains(",,"))
            {
                Result = Result.Replace(",,", ",");
            }

            return Result;
        }

        public void SetBCC(string Val)
        {
            itsBCC = Val;
        }


        /// <summary>
        /// Returns the subject as stored, with no trimming.
        /// </summary>
        public string GetSubject()
        {
            return itsSubject;
        }

        public void SetSubject(string Val)
        {
            itsSubject = Val;
        }


        public string GetBody()
        {
            return itsBody;
        }

        /// <summary>
        /// Changes only the plain body. The HTML body keeps its old content unless SetHtmlBody is
        /// also called.
        /// </summary>
        public void SetBody(string Val)
        {
            itsBody = Val;
        }


        public string GetHtmlBody()
        {
            return itsHTMLBody;
        }

        public void SetHtmlBody(string Val)
        {
            // Stored as given. ReplaceFields expects placeholders here in escaped form, such as
            // "&lt;notes&gt;".
            itsHTMLBody = Val;
        }


        /// <summary>
        /// This class only stores the flag and persists it through AddToRow. Nothing here uses it
        /// to choose between the bodies.
        /// </summary>
        public bool GetHtmlEnabled()
        {
            return itsHTMLEnabled;
        }

        public void SetHtmlEnabled(bool Val)
        {
            itsHTMLEnabled = Val;
        }


        public string GetAttachment()
        {
            return itsAttachment;
        }

        public void SetAttachment(string Val)
        {
            itsAttachment = Val;
        }


        // InterfaceData methods enable saving/loading from Database
        public bool GetFromRow(DataRow Row)
        {
            // Column names come from FormatString. The ID is read here, while AddToRow does not
            // write it.
            ID = DataGetterSetters.GetInt32(FormatString.TableID, Row);
            itsCC = DataGetterSetters.GetString(FormatString.TableCC, Row);
            itsBCC = DataGetterSetters.GetString(FormatString.TableBCC, Row);
            itsBody = DataGetterSetters.GetString(FormatString.TableBodyText, 
                Row);
            itsHTMLBody = DataGetterSetters.GetString(FormatString.TableBody, Row);
            // An empty stored HTML body is rebuilt from the plain body, so a row holding only text
            // still yields an HTML version. This step depends on itsBody being read first.
            if (itsHTMLBody == "")
            {
                itsHTMLBody = ConvertToHtml(itsBody);
            }
            itsHTMLEnabled = DataGetterSetters.GetBool(FormatString.
                TableHTMLEnabled, Row);
            itsSubject = DataGetterSetters.GetString(FormatString.TableSubject, 
                Row);
            itsAttachment = DataGetterSetters.GetString(FormatString.
                TableAttachment, Row);
            // Returns true in every case. Exceptions from the getters are not caught here.
            return true;
        }


        public bool AddToRow(DataRow Row)
        {
            // CC and BCC are stored in their cleaned form from the getters, so a load followed by
            // a save writes the trimmed, comma-collapsed text. The ID column is not set here.
            Row[FormatString.TableCC] = GetCC();
            Row[FormatString.TableBCC] = GetBCC();
            Row[FormatString.TableBodyText] = GetBody();
            Row[FormatString.TableBody] = GetHtmlBody();
            Row[FormatString.TableHTMLEnabled] = GetHtmlEnabled();
            Row[FormatString.TableSubject] = GetSubject();
            Row[FormatString.TableAttachment] = GetAttachment();
            // Returns true in every case. A column missing from the row would throw on assignment
            // rather than return false.
            return true;
        }


        /// <summary>
        /// Same effect as setting the ID property directly.
        /// </summary>
        public void SetID(int TheID)
        {
            ID = TheID;
        }

        public int GetID()
        {
            return ID;
        }

    }
}
