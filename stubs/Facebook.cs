// Stand-in for the Facebook SDK's namespace, which SessionCurrencyInfo names; nothing of it is called.
namespace Facebook.Unity
{
}
