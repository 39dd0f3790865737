/// <summary>
/// レベルアップ表示の1行 (項目名・前・後)
/// </summary>
public class UpLabel
{
	public UiLabelTextId nameLabel;
	public UiLabelTextId beforeLabel;
	public UiLabelTextId afterLabel;

	/// <summary>
	/// Stores the three arguments as given, in the order name, before, after, with no null check.
	/// </summary>
	public UpLabel(UiLabelTextId name_label, UiLabelTextId before_label, UiLabelTextId after_label)
	{
		nameLabel = name_label;
		beforeLabel = before_label;
		afterLabel = after_label;
	}
}
