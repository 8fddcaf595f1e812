/// <summary>
/// Carries one request's key, hash, payload and name along with its sent, cancelled and error
/// state, and Send hands the object to DataServerClient.Instance. On completion, RequestComplete
/// passes this object to the attached callback, or marks it cancelled when none is attached. Reset
/// clears the sent, cancelled and error state so the same object can be sent again.
/// </summary>
public class DataServerRequest
{
    public delegate void DataServerRequestCallback(DataServerRequest request);

    public DataServerRequestCallback dataServerRequestCallback;

    private string m_Key;
    private string m_Hash;
    private string m_Data;
    private string m_Name;
    private string m_ErrorMessage;
    private DataServerClient.eRequestError m_ErrorType;
    private bool m_Sent;
    private bool m_IsCanceled;
    private bool m_WriteToDisk;

    public DataServerRequest()
    {

    }

    ~DataServerRequest()
    {
        dataServerRequestCallback = null;
    }

    public string Key
    {
        get { return m_Key; }
        set { m_Key = value; }
    }

    public string Hash
    {
        get { return m_Hash; }
        set { m_Hash = value; }
    }

    public string Data
    {
        get { return m_Data; }
        set { m_Data = value; }
    }

    public string Name
    {
        get { return m_Name; }
        set { m_Name = value; }
    }

    public bool IsSent
    {
        get { return m_Sent; }
        set { m_Sent = value; }
    }

    public bool IsCanceled
    {
        get { return m_IsCanceled; }
    }

    public bool DidError
    {
        // Reset and SetError with OK make this false, and any other recorded error type makes it
        // true.
        get { return m_ErrorType != DataServerClient.eRequestError.OK; }
    }

    public string ErrorMessage
    {
        get { return m_ErrorMessage; }
    }

    public bool WriteToDisk
    {
        get { return m_WriteToDisk; }
        set { m_WriteToDisk = value; }
    }

    public void Reset()
    {
        m_Sent = false;
        m_IsCanceled = false;
        // Sets the type to OK and the message to empty, so DidError reads false after a reset.
        SetError(DataServerClient.eRequestError.OK, string.Empty);
    }

    public void Send()
    {
        DataServerClient.Instance.Request(this);
    }

    public void Cancel()
    {
        m_IsCanceled = true;
    }

    public void RequestComplete()
    {
        if (dataServerRequestCallback != null)
        {
            dataServerRequestCallback(this);
        }
        else
        {
            // With nothing listening for the result, the request records itself as cancelled
            // instead.
            Cancel();
        }
    }

    public void SetError(DataServerClient.eRequestError errorType, string errorMessage)
    {
        m_ErrorType = errorType;
        m_ErrorMessage = errorMessage;
    }
}
