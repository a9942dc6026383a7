// Stand-in for the app store's in-app purchases. No store is reached and nothing is paid: every
// purchase answers unpaid. Only a test's own call sets AnswersPaid.
using System;

public static class AppStore
{
    public static bool AnswersPaid;

    public static void Purchase(string productId, Action<bool> onResult)
    {
        onResult(AnswersPaid);
    }
}
