using System;
using Android.App;
using Android.Content;

namespace DORVIREN.MINDASuite.Core.Android
{
	public static class DialogContentHelper
	{
		/// <summary>
		/// A builder with the content's texts. The negative button is added whenever the content
		/// names one; a null handler means the button only dismisses the dialog.
		/// </summary>
		public static AlertDialog.Builder GetBuilder(DialogContent content, Context context, EventHandler<DialogClickEventArgs> positive, EventHandler<DialogClickEventArgs> negative = null)
		{
			var builder = new AlertDialog.Builder(context);
			builder.SetTitle(content.Title);
			builder.SetMessage(content.Message);
			builder.SetPositiveButton(content.PositiveButtonText, positive);
			if (content.NegativeButtonText != null)
				builder.SetNegativeButton(content.NegativeButtonText, negative);
			return builder;
		}
	}
}
