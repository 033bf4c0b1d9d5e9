/// <summary>
/// Declares one method, closedCallBack, which implementers provide to handle a close notification.
/// </summary>
public interface GoogleCallBack
{
    void closedCallBack();

}
