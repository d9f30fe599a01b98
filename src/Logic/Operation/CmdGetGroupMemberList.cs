/*
 * Sends CMD_GET_GROUP_MEMBER_LIST through Communicate.Send2GS: arg0 and arg1 go out under keys of
 * the same names, and getMyGroupMaxMember under "get_my_group_max_member".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetGroupMemberList
        {
            public static void Go(object arg0, int arg1, int getMyGroupMaxMember)
            {
                Communicate.Send2GS("CMD_GET_GROUP_MEMBER_LIST", PackArgs("arg0", arg0, "arg1", arg1, "get_my_group_max_member", getMyGroupMaxMember));
            }
        }
    }
}
