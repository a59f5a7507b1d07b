/*
 * Scripts on a menu's object get MenuInActive when it closes.
 */
namespace WelbeVel.Menus
{
    public interface IMenuInActive
    {
        void MenuInActive();
    }
}
