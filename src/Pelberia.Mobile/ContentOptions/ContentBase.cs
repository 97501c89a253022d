namespace Pelberia.Mobile.ContentOptions
{
    public class ContentBase
    {
        public int Version { get; set; }
    }
}
