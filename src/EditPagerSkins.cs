/// <summary>
/// The pages of the skin editor; instance is set only while that editor is open.
/// </summary>
public class EditPagerSkins : EditPager {
	public static EditPagerSkins instance;

	void Awake() {
		instance = this;
	}
}
