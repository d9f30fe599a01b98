/*
 * Keeps four equipment class IDs keyed to localized part names, and scans the current user's
 * carried items for a given class ID.
 */
using System.Collections.Generic;

namespace Logic {
public class BaggageM {
    public static List<int>  bulkathosEquipID = new List<int>{45751, 48033, 48034, 48035};
    public static Dictionary<int, string>  bulkathosParts = new Dictionary<int, string>{
        {bulkathosEquipID[0], L.BaggageM_0}, {bulkathosEquipID[1], L.BaggageM_1},
        {bulkathosEquipID[2], L.BaggageM_2}, {bulkathosEquipID[3], L.BaggageM_3}
    };
    public static bool IsExsitItem(int classID) {
        // Only page 1 of the carried baggage is searched, and the first item with that class ID
        // returns true.
        foreach (var prop in ME.user.baggage.GetPageCarry(1).Values) {
            if (prop.GetClassID() == classID) {
                return true;
            }
        }
        return false;
    }
}
}
