/*
 * Each public method opens one full-screen prefab by path through FullScreenUICtr, and the loaded
 * prefab is instantiated under FullScreenHardPoint.instance. Adding a screen means adding one
 * method with its prefab path; all of them share Open.
 */
using UnityEngine;

/// <summary>
/// NPC菜单里选了功能后打开对应的整屏界面
/// </summary>
public static class UIManager
{
    static void Open(string path)
    {
        FullScreenUICtr.Open(path, delegate(GameObject prefab)
        {
            GameObjectLoader.Instantiate(prefab, FullScreenHardPoint.instance.transform);
        });
    }

    public static void InitPetRecruit() { Open("prefabs/newPetRecruit/PetRecruitUI"); }

    public static void InitBankExchange() { Open("prefabs/Bank/ui_BankUI"); }

    public static void InitEvocation() { Open("prefabs/Evocation/EvocationUI"); }

    public static void InitMysticalShop() { Open("prefabs/MysticalShop/MysticalShop"); }

    public static void InitGroup() { Open("prefabs/Group/Group"); }

    public static void InitTournament() { Open("prefabs/Tournament/TournamentUI"); }

    public static void InitGodKingdom() { Open("prefabs/GodKingdom/GodKingdomUI"); }

    public static void InitRank() { Open("prefabs/Rank/Rank"); }

    public static void InitEnchant() { Open("prefabs/BlackSmith/EnchantMat"); }
}
