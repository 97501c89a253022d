namespace Pelberia.Mobile
{
    public class Enums
    {
        public enum TokenType
        {
            Bearer,
            Key
        }


    }
}
