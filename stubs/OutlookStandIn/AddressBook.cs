// Stands in for Outlook's address book (NameSpace "MAPI"): the default contacts folder and the global
// address list (Exchange users and contacts), read from a small data file, addressbook.xml:
// <AddressBook><Contacts><Contact .../></Contacts><GlobalAddressList><ExchangeUser .../><Contact .../>
// </GlobalAddressList></AddressBook>, each entry with Name, HomeTelephoneNumber, MobileTelephoneNumber,
// BusinessTelephoneNumber attributes.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Office.Interop.Outlook;

namespace OutlookStandIn
{
    public class OutlookNameSpace : NameSpace
    {
        private readonly OutlookFolder contacts;
        private readonly OutlookAddressLists addressLists;

        public OutlookNameSpace(string addressBookFile)
        {
            XElement book = XDocument.Load(addressBookFile).Root;
            contacts = new OutlookFolder(book.Element("Contacts").Elements("Contact").Select(e => (object)new OutlookContact(e)).ToList());
            var gal = book.Element("GlobalAddressList").Elements().Select(e => new OutlookAddressEntry(e)).ToList();
            addressLists = new OutlookAddressLists(new OutlookAddressList("Global Address List", gal));
        }

        /// <summary>
        /// Every FolderType gives the contacts folder here, whereas Outlook returns the default
        /// folder of the kind asked for, such as the inbox or the calendar.
        /// </summary>
        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            return contacts;
        }

        public AddressLists AddressLists { get { return addressLists; } }
    }

    public class OutlookFolder : MAPIFolder, Items
    {
        private readonly List<object> items;

        public OutlookFolder(List<object> items)
        {
            this.items = items;
        }

        public Items Items { get { return this; } }
        public int Count { get { return items.Count; } }

        /// <summary>1-based, as Outlook's collections are.</summary>
        public object this[object Index] { get { return items[(int)Index - 1]; } }
    }

    public class OutlookContact : ContactItem, ExchangeUser
    {
        public OutlookContact(XElement e)
        {
            FullName = (string)e.Attribute("Name") ?? "";
            HomeTelephoneNumber = (string)e.Attribute("HomeTelephoneNumber") ?? "";
            MobileTelephoneNumber = (string)e.Attribute("MobileTelephoneNumber") ?? "";
            BusinessTelephoneNumber = (string)e.Attribute("BusinessTelephoneNumber") ?? "";
        }

        public string FullName { get; }
        public string Name { get { return FullName; } }
        public string HomeTelephoneNumber { get; }
        public string MobileTelephoneNumber { get; }
        public string BusinessTelephoneNumber { get; }
    }

    public class OutlookAddressEntry : AddressEntry
    {
        private readonly OutlookContact entry;

        public OutlookAddressEntry(XElement e)
        {
            entry = new OutlookContact(e);
            AddressEntryUserType = e.Name == "ExchangeUser" ? OlAddressEntryUserType.olExchangeUserAddressEntry : OlAddressEntryUserType.olOutlookContactAddressEntry;
        }

        public OlAddressEntryUserType AddressEntryUserType { get; }

        public ContactItem GetContact()
        {
            return AddressEntryUserType == OlAddressEntryUserType.olOutlookContactAddressEntry ? entry : null;
        }

        public ExchangeUser GetExchangeUser()
        {
            return AddressEntryUserType == OlAddressEntryUserType.olExchangeUserAddressEntry ? entry : null;
        }
    }

    public class OutlookAddressList : AddressList, AddressEntries
    {
        private readonly List<OutlookAddressEntry> entries;

        public OutlookAddressList(string name, List<OutlookAddressEntry> entries)
        {
            Name = name;
            this.entries = entries;
        }

        public string Name { get; }
        public AddressEntries AddressEntries { get { return this; } }

        public IEnumerator GetEnumerator()
        {
            return entries.GetEnumerator();
        }
    }

    public class OutlookAddressLists : AddressLists
    {
        private readonly AddressList[] lists;

        public OutlookAddressLists(params AddressList[] lists)
        {
            this.lists = lists;
        }

        public IEnumerator GetEnumerator()
        {
            return lists.GetEnumerator();
        }
    }
}
