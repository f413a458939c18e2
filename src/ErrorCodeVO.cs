/// <summary>
/// Plain data holder that pairs a numeric error code with a message key.
/// </summary>
public class ErrorCodeVO
{
	public int errorCode;
	public string messageKey;
	
	public ErrorCodeVO() { }
}
