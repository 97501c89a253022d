/*
 * Models the outcome of an operation as a status, two optional messages and an optional token. The
 * generic subclasses add a payload: one value in ResultData and an array in MultipleResultData.
 * Their constructors set the status from what they are given: Success when only data is passed,
 * Error when only a message is passed, or an explicit Result. The string conversion joins the
 * messages for display.
 */
using System.ComponentModel;
using System.Text;

namespace Pelberia.Mobile {
	public class BaseResult {
		/// <summary>
		/// The attribute does not set the property, so it stays null until assigned.
		/// </summary>
		[DefaultValue("")]
		public string DetailedErrorMessage {
			get; set;
		}

		public string ErrorMessage {
			get; set;
		}

		public Result Result {
			get; set;
		}

		public string Token {
			get; set;
		}

		/// <summary>
		/// Null gives an empty string; any other instance goes through ToString, so a result can be
		/// used wherever a string is expected.
		/// </summary>
		public static implicit operator string(BaseResult result) {
			if(result == null) {
				return string.Empty;
			}

			return result.ToString();
		}

		/// <summary>
		/// Each non-empty message gets its own line. A result with neither message yields an empty
		/// string.
		/// </summary>
		public override string ToString() {
			var strbNew = new StringBuilder(1024);

			if(!string.IsNullOrEmpty(ErrorMessage)) {
				strbNew.AppendLine(ErrorMessage);
			}

			if(!string.IsNullOrEmpty(DetailedErrorMessage)) {
				strbNew.AppendLine(DetailedErrorMessage);
			}

			return strbNew.ToString();
		}
	}

	public class MultipleResultData<T> : BaseResult {
		public MultipleResultData() {
		}

		public MultipleResultData(T[] data, Result result, string message = "", string stackTrace = "") {
			Data = data;
			Result = result;
			ErrorMessage = message;
			DetailedErrorMessage = stackTrace;
		}

		public MultipleResultData(T[] data, Result result) : this(data, result, string.Empty, string.Empty) {
		}

		public MultipleResultData(T[] data) : this(data, Result.Success) {
		}

		/// <summary>
		/// A call with no arguments picks the parameterless constructor, so only a call that passes
		/// a message reaches this Error path.
		/// </summary>
		public MultipleResultData(string message = "") : this() {
			Result = Result.Error;
			ErrorMessage = message;
		}

		public T[] Data {
			get; set;
		}
	}

	public class ResultData<T> : BaseResult {
		public T Data {
			get; set;
		}

		/// <summary>
		/// Constructors chained through this() start from Unknown and an empty message, then
		/// overwrite them. The two data-only success constructors do not chain, so their
		/// ErrorMessage stays null.
		/// </summary>
		public ResultData() {
			ErrorMessage = string.Empty;
			Result = Result.Unknown;
		}

		public ResultData(T data) {
			Data = data;
			Result = Result.Success;
		}

		public ResultData(T data, string token) {
			Data = data;
			Result = Result.Success;
			Token = token;
		}

		public ResultData(string errorMessage) : this() {
			Result = Result.Error;
			ErrorMessage = errorMessage;
		}

		public ResultData(string errorMessage, string token) : this() {
			Result = Result.Error;
			ErrorMessage = errorMessage;
			Token = token;
		}

		public ResultData(T data, Result result) : this() {
			Result = result;
			Data = data;
		}

		public ResultData(Result result) : this() {
			Result = result;
		}

		public ResultData(Result result, string token) : this() {
			Result = result;
			Token = token;
		}

		public ResultData(T data, Result result, string token) : this() {
			Result = result;
			Data = data;
			Token = token;
		}
	}
}
