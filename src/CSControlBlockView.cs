/// <summary>
/// Abstract executable view that only carries a settable block model reference.
/// </summary>
public abstract class CSControlBlockView : CSExecutableView {

    protected CSControlBlockView() { }

    private CSBlockModel mControlBlock;
    public CSBlockModel controlBlock {
        get { return mControlBlock; }
        set { mControlBlock = value; }
    }
}
