// Stand-in for AnySDK (ads and billing), which the scripts never call: an empty namespace.
namespace Anysdk { }
