/*
 * Declares CC_MemberManager_Class with an empty constructor, a one-value event enum and an empty
 * nested class.
 */
using Microsoft.Xna.Framework;

namespace PelvoTro {
    public class CC_MemberManager_Class
    {
        public CC_MemberManager_Class() {
        }

        public enum Event_Enum
        {
            EVENT_MODIFY = 0
        }

        public class Member_Struct
        {
        }
    }

}
