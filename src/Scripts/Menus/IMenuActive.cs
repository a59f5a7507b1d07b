/*
 * Scripts on a menu's object get MenuActive when it opens.
 */
namespace WelbeVel.Menus
{
    public interface IMenuActive
    {
        void MenuActive();
    }
}
