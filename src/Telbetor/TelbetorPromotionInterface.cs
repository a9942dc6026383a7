using UnityEngine;

namespace Telbetor
{
    /// <summary>
    /// What each platform (Android, iOS, editor) gives TelbetorPromo; it picks one in
    /// GetTelbetorPromotionInstance.
    /// </summary>
    interface TelbetorPromotionInterface
    {
        void Initialize();
        void ShowTelbetorPromo(System.Action closedCallback, System.Action<int> promotionResult);
        void ShowSquare(Vector2 screenSpaceCoordinates);
        void FetchSquare(System.Action squareReadyCallback);
        void RemoveSquare();
        bool IsInGDPRCountry();
        void ShowGDPR(System.Action<bool> callback);
    }
}
