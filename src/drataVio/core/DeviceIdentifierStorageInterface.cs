/*
 * Storage contract for a device token: a conditional update returning bool, a same-device check, a
 * token read and a delete.
 */
namespace drataVio.core
{
	public interface DeviceIdentifierStorageInterface
	{
		bool MaybeUpdate(DeviceIdentifier deviceIdentifier, string newToken);

		bool IsSameDevice();

		string GetToken();

		void Delete();
	}
}
