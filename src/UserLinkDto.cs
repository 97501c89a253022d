/*
 * Data shape with an employee code, last name, birth date and password, and no behavior of its
 * own.
 */
using System;

namespace Pelberia.Mobile
{
    public class UserLinkDto
    {
        public string EmpCode { get; set; }
        public string LastName { get; set; }
        public DateTime BirthDay { get; set; }
        public string Password { get; set; }
    }
}
