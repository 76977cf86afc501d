namespace DORVIREN.MINDASuite.Core
{
	/// <summary>
	/// The texts of a dialog; a null NegativeButtonText means the dialog has no negative button.
	/// </summary>
	public class DialogContent
	{
		public string Title { get; set; }
		public string Message { get; set; }
		public string PositiveButtonText { get; set; }
		public string NegativeButtonText { get; set; }
	}
}
