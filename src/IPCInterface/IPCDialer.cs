namespace IPCInterface
{
	/// <summary>
	/// The dialer that a Sync messenger serves.
	/// </summary>
	public interface IPCDialer
	{
	}
}
