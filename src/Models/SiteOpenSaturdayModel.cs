/*
 * A project site with address, contract and region details, used when asking whether it opens on
 * Saturday. IsOpen is nullable, so it can hold no answer as well as true or false.
 */
using System;

namespace Pelberia.Mobile.Models
{
    public class SiteOpenSaturdayModel
    {
        public String Address { get; set; }
        public String City { get; set; }
        public String ContractType { get; set; }
        public String Country { get; set; }
        public String Departement { get; set; }
        public int Id { get; set; }
        public bool? IsOpen { get; set; }
        public String Name { get; set; }
        public String PostalCode { get; set; }
        public String ProjectCode { get; set; }
        public String Region { get; set; }
        public String State { get; set; }
    }
}
