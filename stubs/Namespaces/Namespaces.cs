// Stand-in for namespaces that game files import and use nothing from: Master Audio
// (DarkTonic.MasterAudio) and the Soomla store (Soomla.Store). Each holds one empty internal class
// so that the namespace exists.
namespace DarkTonic.MasterAudio
{
	internal class MasterAudioNamespace { }
}

namespace Soomla.Store
{
	internal class SoomlaStoreNamespace { }
}
