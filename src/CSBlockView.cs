/// <summary>
/// Abstract view deriving from CSExecutableView that adds no members.
/// </summary>
public abstract class CSBlockView : CSExecutableView {
	
}
