/// <summary>
/// The pages of the cat editor.
/// </summary>
public class EditPagerCats : EditPager {
}
