/*
 * Keeps an in-memory list of Password records loaded from CDataAccess, optionally with the
 * management super password placed first. Add, Delete and Save keep the list and the store in
 * step. Lookups scan the list in order, so the first matching entry wins.
 */
namespace TelraDor
{
    using System;
    using System.Collections.Generic;
    using System.Security.Cryptography;

    public sealed class PasswordList
    {
        private CDataAccess dataAccess;
        private List<Password> passwords = new List<Password>();

        public PasswordList(CDataAccess DataAccess, bool GetSuper)
        {
            this.dataAccess = DataAccess;
            this.passwords = DataAccess.GetPasswords();
            if (GetSuper)
            {
                string managementDataPassword = DataAccess.ManagementData.Password;
                if (managementDataPassword != A.b.av(0))
                {
                    // The super entry is built from ManagementData rather than loaded as a record,
                    // with DefaultMask 0x3f, which sets bits 0 to 5. Inserted at index 0, it is
                    // the first match in DefaultFor for any mask sharing those bits.
                    Password item = new Password {
                        Name = DataAccess.ManagementData.SuperName,
                        Value = managementDataPassword,
                        DefaultMask = 0x3f
                    };
                    this.passwords.Insert(0, item);
                }
            }
        }

        public void Add(Password Data)
        {
            this.dataAccess.Save(Data);
            this.passwords.Add(Data);
        }

        public string CreateUniquePassword()
        {
            string password = A.b.av(0);
            bool unique;
            // Repeats until the generated value matches no existing password, ignoring case.
            do
            {
                password = this.GeneratePassword();
                unique = true;
                foreach (Password current in this.passwords)
                {
                    if (current.Value.ToLower().Equals(password.ToLower()))
                    {
                        unique = false;
                        break;
                    }
                }
            }
            while (!unique);
            return password;
        }

        public void Delete(Password Data)
        {
            // Bit 0 of DefaultMask marks the super entry. Deleting it clears the name and password
            // in ManagementData and saves that record, instead of deleting a Password record. The
            // entry is removed from the list in both cases.
            if ((Data.DefaultMask & 1) != 0)
            {
                this.dataAccess.ManagementData.SuperName = A.b.av(0);
                this.dataAccess.ManagementData.Password = A.b.av(0);
                this.dataAccess.SaveItemAsFirstEntry(this.dataAccess.ManagementData);
            }
            else
            {
                this.dataAccess.Delete(Data);
            }
            this.passwords.Remove(Data);
        }

        public Password DefaultFor(int Mask)
        {
            foreach (Password current in this.passwords)
            {
                if ((current.DefaultMask & Mask) != 0)
                {
                    return current;
                }
            }
            return null;
        }

        private string GeneratePassword()
        {
            string password = A.b.av(0);
            byte[] buffer = new byte[1];
            using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
            {
                for (int i = 0; i < 6; i++)
                {
                    // Bytes of 250 and above are redrawn, so the remaining 250 values spread
                    // evenly over the 25 remainders. For example, byte 27 gives 27 % 25 = 2, which
                    // is the letter 'C'.
                    do
                    {
                        generator.GetBytes(buffer);
                    }
                    while (buffer[0] >= 250);
                    int letterIndex = buffer[0] % 25;
                    char letter = (char) ('A' + letterIndex);
                    password = password + letter;
                }
            }
            return password;
        }

        public bool PasswordInUse(string Password, Password Ignore)
        {
            foreach (Password current in this.passwords)
            {
                if (current != Ignore)
                {
                    // Comparison ignores case, unlike PasswordRecordFor, which needs an exact
                    // match.
                    if (Password.ToLower().Equals(current.Value.ToLower()))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public Password PasswordRecordFor(string TestPassword)
        {
            foreach (Password current in this.passwords)
            {
                if (!current.Value.Equals(TestPassword))
                {
                    continue;
                }
                return current;
            }
            return null;
        }

        public void Save(Password Data)
        {
            this.dataAccess.Save(Data);
        }

        public bool PasswordNeeded
        {
            get
            {
                // The super entry is counted too, so a set management password alone makes this
                // true.
                return (this.passwords.Count != 0);
            }
        }

        public List<Password> Passwords
        {
            get
            {
                return this.passwords;
            }
        }
    }
}
