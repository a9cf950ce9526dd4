// Stand-in for the ad plugin's namespace, which BalanceLoader and BalanceSheet import and don't call.
namespace FyberPlugin
{
    public static class Fyber
    {
    }
}
