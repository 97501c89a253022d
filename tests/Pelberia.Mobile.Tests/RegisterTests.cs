/*
 * Drives the registration page through its error messages. Only the employee code is filled at
 * first, so the page must report that fields are missing. The last name and birthday are then
 * added, and four passwords are submitted one after another. Each password breaks exactly one
 * rule, which pins down the order in which the rules are checked.
 */
using System;
using Pelberia.Mobile.Views;
using Xamarin.Forms;
using Xunit;

namespace Pelberia.Mobile.Tests
{
    public class RegisterTests
    {
        [Fact]
        public void Register_requires_every_field_then_checks_the_password_rules_in_order()
        {
            AppHost.Start();
            var page = new RegisterPage();
            var message = page.Named<Label>("lblMessage");
            var password = page.Named<Entry>("txtEmployeePassword");
            var register = page.Named<Button>("ButLogin");

            page.Named<Entry>("txtEmployeeCode").Text = "00123";
            register.SendClicked();
            Assert.Equal("Tous les champs sont obligatoires.", message.Text);

            page.Named<Entry>("txtEmployeeLastName").Text = "Roy";
            page.Named<DatePicker>("BirthDayPicker").Date = new DateTime(1985, 4, 2);
            // Each candidate passes every rule listed before it, so its message proves the order.
            // "Abcdefgh" has 8 characters but no digit, and "abcdefg1" lacks only an uppercase
            // letter.
            foreach (var (candidate, expected) in new[]
            {
                ("Ab1", "Le mot de passe doit contenir au moins 8 caractères."),
                ("Abcdefgh", "Le mot de passe doit contenir au moins un chiffre."),
                ("abcdefg1", "Le mot de passe doit contenir au moins une lettre majuscule."),
                ("ABCDEFG1", "Le mot de passe doit contenir au moins une lettre minuscule."),
            })
            {
                password.Text = candidate;
                register.SendClicked();
                Assert.True(message.IsVisible);
                Assert.Equal(expected, message.Text);
            }
        }
    }
}
