/*
 * Computes an id as startId plus offset times offsetMultiplier plus orderId.
 */
namespace UI.Core
{
    public static class PropertyIdCalulator
    {
        public static int CalculatePropertyId(int orderId, int offsetMultiplier, int startId, int offset)
        {
            // For example, startId 1000, offset 2, multiplier 100 and orderId 5 give 1205.
            return startId + offset*offsetMultiplier + orderId;
        }
    }
}
