/*
 * Holds one SendNewPasswordEnum value, stored in SendingBy.
 */
namespace Pelberia.Mobile {
	public class SendNewPasswordRequest {
		public SendNewPasswordEnum SendingBy {
			get; set;
		}
	}
}
