namespace Pelberia.Mobile.ViewModels
{
    public partial class LoginViewModel
    {
        // Action de SubmitCommand: connexion avec le code et le mot de passe saisis.
        private System.Action OnSubmit() => () =>
        {
            // Only a failed login is handled here, by showing the invalid-login prompt.
            if (App.DranoLixApiClient.Login(new User { Username = UserName, Password = Password }).Result != Result.Success)
            {
                DisplayInvalidLoginPrompt?.Invoke();
            }
        };
    }
}
