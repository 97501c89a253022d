/*
 * Request carrying new profile picture bytes.
 */
namespace Pelberia.Mobile.Models.Request
{
    public class PutPictureProfileRequest
    {
        public byte[] Picture { get; set; }
    }



}
