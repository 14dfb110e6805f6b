namespace WelbeVel.Menus
{
    /// <summary>
    /// Told by MenuManager each time the menu it sits on is shown.
    /// </summary>
    public interface IMenuActive
    {
        void MenuActive();
    }
}
