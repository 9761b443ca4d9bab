/*
 * Holds one payment's date, amount, kind, references and description, and moves it between three
 * forms. AddToRow and GetFromRow use DataRow columns, AddToData and LoadFromData use XML child
 * elements, and the remaining methods produce text. Kinds are stored through the key pair
 * PaymentKindToString(Kind) and PaymentKindFromString. The overload taking CInvoiceData, and
 * PaymentNotes, build display text from Resource strings. PaymentNotes can also look up a
 * credit-note reference as another invoice through CDataAccess, and the static paymentKindIndexes
 * table is shared by every instance.
 */
namespace TelraDor
{
    using PelviMexDatabaseUtilities;
    using PelviMexFormTemplateControls;
    using PelviMexUtilities;
    using System;
    using System.Collections.Generic;
    using System.Data;

    public sealed class CPayment : InterfaceData
    {
        /// <summary>
        /// Starts at today's date; LoadFromData also falls back to today when the stored text does
        /// not parse.
        /// </summary>
        private DateTime date = DateTime.Today;
        private decimal amount = 0.0M;
        private string uniqueReference = A.b.av(0);
        /// <summary>
        /// Left unassigned, so a new payment starts as Cash, the kind whose value is 0.
        /// </summary>
        private T_PAYMENT_KIND kind;
        /// <summary>
        /// Written to and read from DataRows only; AddToData and LoadFromData leave it out.
        /// </summary>
        private string uniqueParentID = A.b.av(0);
        private int id;
        private string paymentDescription = A.b.av(0);
        // Storage key of a payment kind -> case number of the switch in PaymentKindFromString.
        private static Dictionary<string, int> paymentKindIndexes;

        public CPayment()
        {
            // ID stays -1 until SetID, the ID setter or GetFromRow assigns one.
            this.ID = -1;
        }

        /// <summary>
        /// Gives the display label for a kind from Resource strings. Other, and any kind missing
        /// from the switch, keep the PAYMENT_KIND_OTHER label set before it.
        /// </summary>
        public static string PaymentKindToString(T_PAYMENT_KIND Kind, CInvoiceData Data)
        {
            string text = Resource.PAYMENT_KIND_OTHER;
            switch (Kind)
            {
                case T_PAYMENT_KIND.BACS:
                    text = Resource.PAYMENT_KIND_BACS;
                    break;

                case T_PAYMENT_KIND.Cheque:
                    text = Resource.PAYMENT_KIND_CHEQUE;
                    break;

                case T_PAYMENT_KIND.CreditCard:
                    text = Resource.PAYMENT_KIND_CREDIT_CARD;
                    break;

                case T_PAYMENT_KIND.CreditNote:
                    // The credit-note label depends on the document the payment sits on. On a
                    // credit note it reads as against an invoice; otherwise, including when Data
                    // is null, it reads as against a credit note.
                    if ((Data != null) && Data.IsCreditNote)
                    {
                        text = Resource.PAYMENT_KIND_AGAINST_INVOICE;
                    }
                    else
                    {
                        text = Resource.PAYMENT_KIND_AGAINST_CREDIT_NOTE;
                    }
                    break;

                case T_PAYMENT_KIND.DirectDebit:
                    text = Resource.PAYMENT_KIND_DIRECT_DEBIT;
                    break;

                case T_PAYMENT_KIND.Cash:
                    text = Resource.PAYMENT_KIND_CASH;
                    break;
            }
            return text;
        }

        /// <summary>
        /// Prefers PaymentDescription whenever it differs from the A.b.av(0) value, and otherwise
        /// falls back to the display label for the kind.
        /// </summary>
        public string PaymentDescriptionOrKind(CInvoiceData Invoice)
        {
            if (this.PaymentDescription != A.b.av(0))
            {
                return this.PaymentDescription;
            }
            return PaymentKindToString(this.Kind, Invoice);
        }

        /// <summary>
        /// Gives the storage key for a kind, which AddToData and AddToRow write and
        /// PaymentKindFromString reverses. Cash has no case, so it falls through to the final key
        /// together with any unlisted value.
        /// </summary>
        public static string PaymentKindToString(T_PAYMENT_KIND Kind)
        {
            switch (Kind)
            {
                case T_PAYMENT_KIND.BACS:
                    return A.b.av(182);

                case T_PAYMENT_KIND.Cheque:
                    return A.b.av(6799);

                case T_PAYMENT_KIND.CreditCard:
                    return A.b.av(6802);

                case T_PAYMENT_KIND.CreditNote:
                    return A.b.av(6805);

                case T_PAYMENT_KIND.DirectDebit:
                    return A.b.av(6808);

                case T_PAYMENT_KIND.Other:
                    return A.b.av(251);
            }
            return A.b.av(6811);
        }

        /// <summary>
        /// Inverse of the storage-key form. The lookup table is built once and cached in
        /// paymentKindIndexes. Dictionary keys are case-sensitive. Null, any unmatched key and the
        /// Cash key all give Cash, so every kind survives a round trip.
        /// </summary>
        public static T_PAYMENT_KIND PaymentKindFromString(string Str)
        {
            if (Str != null)
            {
                int kindIndex;
                if (paymentKindIndexes == null)
                {
                    paymentKindIndexes = new Dictionary<string, int>(6) {
                        { 
                            A.b.av(182),
                            0
                        },
                        { 
                            A.b.av(251),
                            1
                        },
                        { 
                            A.b.av(6799),
                            2
                        },
                        { 
                            A.b.av(6802),
                            3
                        },
                        { 
                            A.b.av(6805),
                            4
                        },
                        { 
                            A.b.av(6808),
                            5
                        }
                    };
                }
                if (paymentKindIndexes.TryGetValue(Str, out kindIndex))
                {
                    // Case numbers follow the table's insertion order, not the enum values: case 0
                    // gives BACS even though BACS is 4.
                    switch (kindIndex)
                    {
                        case 0:
                            return T_PAYMENT_KIND.BACS;

                        case 1:
                            return T_PAYMENT_KIND.Other;

                        case 2:
                            return T_PAYMENT_KIND.Cheque;

                        case 3:
                            return T_PAYMENT_KIND.CreditCard;

                        case 4:
                            return T_PAYMENT_KIND.CreditNote;

                        case 5:
                            return T_PAYMENT_KIND.DirectDebit;
                    }
                }
            }
            return T_PAYMENT_KIND.Cash;
        }

        public decimal Amount
        {
            get
            {
                return this.amount;
            }
            set
            {
                this.amount = value;
            }
        }

        public DateTime Date
        {
            get
            {
                return this.date;
            }
            set
            {
                this.date = value;
            }
        }

        /// <summary>
        /// Builds the note text for a payment. With a description, the result is the description
        /// plus the separator and UniqueReference. Without one, it is the kind label plus a
        /// reference chosen by kind. Payment must not be null, and DataAccess is only read on the
        /// credit-note path.
        /// </summary>
        public static string PaymentNotes(CPayment Payment, CInvoiceData Data, CDataAccess DataAccess)
        {
            string reference = A.b.av(0);
            string notes = A.b.av(0);
            if (Payment.PaymentDescription != A.b.av(0))
            {
                reference = Payment.UniqueReference;
                notes = Payment.PaymentDescription;
                // The separator and reference are appended only when the reference differs from
                // the A.b.av(0) value; otherwise the description is returned alone.
                if (reference != A.b.av(0))
                {
                    notes = notes + A.b.av(6794) + reference;
                }
                return notes;
            }
            notes = PaymentKindToString(Payment.Kind, Data);
            // For a credit-note payment with a non-blank reference, the reference is taken as
            // another invoice's unique ID, and the note shows that invoice's InvoiceID instead. A
            // credit-note payment whose trimmed reference matches the A.b.av(0) value takes the
            // else branch and uses the raw reference.
            if ((Payment.Kind == T_PAYMENT_KIND.CreditNote) && (Payment.UniqueReference.Trim() != A.b.av(0)))
            {
                CInvoiceData invoice = DataAccess.InvoiceDataList.InvoiceWithUniqueID(Payment.UniqueReference);
                // If no invoice has that unique ID, reference keeps its initial value and nothing
                // is appended below.
                if (invoice != null)
                {
                    reference = invoice.InvoiceID;
                }
            }
            else
            {
                reference = Payment.UniqueReference;
            }
            // Both parts must differ from the A.b.av(0) value before they are joined with the
            // separator.
            if ((reference != A.b.av(0)) && (notes != A.b.av(0)))
            {
                notes = notes + A.b.av(6794) + reference;
            }
            return notes;
        }

        /// <summary>
        /// Writes the payment as child elements for LoadFromData to read back. Date and amount are
        /// formatted with CNumericGlobalization.BritishFormat, matching the culture LoadFromData
        /// parses the date with. The kind goes in as its storage key, and ID and UniqueParentID are
        /// not written.
        /// </summary>
        public bool AddToData(CSimpleXmlElement Element)
        {
            Element.AddChildElement(A.b.av(1643), this.date.ToString("d", CNumericGlobalization.BritishFormat()));
            Element.AddChildElement(A.b.av(6814), this.amount.ToString(CNumericGlobalization.BritishFormat()));
            Element.AddChildElement(A.b.av(6827), this.uniqueReference);
            Element.AddChildElement(A.b.av(6846), this.paymentDescription);
            Element.AddChildElement(A.b.av(6883), PaymentKindToString(this.kind));
            return true;
        }

        /// <summary>
        /// Writes the payment into a DataRow for GetFromRow to read back. Date and amount are
        /// stored as typed values rather than text, UniqueParentID is included and ID is not. Date,
        /// reference and kind use different names here than the element names AddToData uses;
        /// amount and description share theirs.
        /// </summary>
        public bool AddToRow(DataRow Row)
        {
            Row[A.b.av(6892)] = this.date;
            Row[A.b.av(6814)] = this.amount;
            Row[A.b.av(6915)] = this.uniqueReference;
            Row[A.b.av(6946)] = PaymentKindToString(this.kind);
            Row[A.b.av(6969)] = this.uniqueParentID;
            Row[A.b.av(6846)] = this.paymentDescription;
            return true;
        }

        public int GetID()
        {
            return this.ID;
        }

        public bool GetFromRow(DataRow Row)
        {
            // ID comes from the A.b.av(59) column, which AddToRow does not write.
            this.ID = DataGetterSetters.GetInt32(A.b.av(59), Row);
            this.date = DataGetterSetters.GetDateTime(A.b.av(6892), Row);
            this.amount = DataGetterSetters.GetDecimal(A.b.av(6814), Row);
            this.uniqueReference = DataGetterSetters.GetString(A.b.av(6915), Row);
            string kindKey = DataGetterSetters.GetString(A.b.av(6946), Row);
            this.kind = PaymentKindFromString(kindKey);
            this.uniqueParentID = DataGetterSetters.GetString(A.b.av(6969), Row);
            this.paymentDescription = DataGetterSetters.GetString(A.b.av(6846), Row);
            return true;
        }

        /// <summary>
        /// Reads back what AddToData wrote, using amount 0 and the A.b.av(0) value for text when
        /// elements are missing. ID and UniqueParentID are left unchanged.
        /// </summary>
        public bool LoadFromData(CSimpleXmlElement Element)
        {
            string dateText = Element.GetElement(A.b.av(1643), A.b.av(0));
            try
            {
                // Any exception from the conversion resets the date to today instead of
                // propagating.
                this.date = Convert.ToDateTime(dateText, CNumericGlobalization.BritishFormat());
            }
            catch (Exception)
            {
                this.date = DateTime.Today;
            }
            this.amount = Element.GetElementAsDecimal(A.b.av(6814), 0.0M);
            this.uniqueReference = Element.GetElement(A.b.av(6827), A.b.av(0));
            this.paymentDescription = Element.GetElement(A.b.av(6846), A.b.av(0));
            // When there is no kind element, the kind is inferred from the reference. A blank
            // reference means Cash and returns at once; any other reference means CreditNote.
            if (Element.GetSimpleXmlElement(A.b.av(6883)) == null)
            {
                if (this.uniqueReference.Trim() == A.b.av(0))
                {
                    this.kind = T_PAYMENT_KIND.Cash;
                    return true;
                }
                this.kind = T_PAYMENT_KIND.CreditNote;
            }
            else
            {
                // When the kind element exists, its text is decoded, with the Cash storage key
                // passed as the fallback value.
                string kindKey = Element.GetElement(A.b.av(6883), PaymentKindToString(T_PAYMENT_KIND.Cash));
                this.kind = PaymentKindFromString(kindKey);
            }
            return true;
        }

        public void SetID(int TheID)
        {
            this.ID = TheID;
        }

        public int ID
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        public T_PAYMENT_KIND Kind
        {
            get
            {
                return this.kind;
            }
            set
            {
                this.kind = value;
            }
        }

        public string PaymentDescription
        {
            get
            {
                return this.paymentDescription;
            }
            set
            {
                this.paymentDescription = value;
            }
        }

        public string UniqueParentID
        {
            get
            {
                return this.uniqueParentID;
            }
            set
            {
                this.uniqueParentID = value;
            }
        }

        public string UniqueReference
        {
            get
            {
                return this.uniqueReference;
            }
            set
            {
                this.uniqueReference = value;
            }
        }

        /// <summary>
        /// The numeric values do not follow declaration order. Cash is 0, so it is the default for
        /// an unassigned field.
        /// </summary>
        public enum T_PAYMENT_KIND
        {
            BACS = 4,
            Cash = 0,
            Cheque = 1,
            CreditCard = 2,
            CreditNote = 5,
            DirectDebit = 3,
            Other = 6
        }
    }
}
