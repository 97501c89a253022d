/*
 * Holds the fields of a punch request: an optional id, an in flag, location, project code and
 * username.
 */
namespace Pelberia.Mobile {
	public class PunchRequest {
		public int? SolvafenId {
			get; set;
		}
		public bool IsIn {
			get; set;
		}
		public LocationModel Location {
			get; set;
		}
		public string ProjectCode {
			get; set;
		}
		public string Username {
			get; set;
		}
	}
}
