/// <summary>
/// Interface providing direct access to the info system
/// </summary>
public interface DialogProviderInterface
{
	/// <summary>
	/// Return the title to be displayed in the Dialog.
	/// </summary>
	/// <returns></returns>
	string GetTitle();
	/// <summary>
	/// Return the dialog that is to be displayed.
	/// </summary>
	/// <returns></returns>
	Dialog GetDialog();
}
