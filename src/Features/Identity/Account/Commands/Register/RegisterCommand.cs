/*
 * Registers a company: its name, the contact's e-mail, password, confirmed mobile number and date of
 * birth. The API creates a Company user and e-mails a confirmation link.
 */
using System;

namespace Taltelor.EnterpriseBlazor.Features.Identity.Account.Commands.Register
{
    public class RegisterCommand
    {
        public string CompanyName { get; set; }

        public string Email { get; set; }

        public string Password { get; set; }

        public string MobileCountryCode { get; set; }

        public string MobileNumber { get; set; }

        public DateTime DateOfBirth { get; set; }
    }
}
