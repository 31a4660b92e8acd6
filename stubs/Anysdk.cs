// Stand-in for AnySDK (ads and billing): the scripts call none of it, so the namespace stays empty.
namespace Anysdk { }
