namespace WelbeVel.Menus
{
    /// <summary>
    /// Told by MenuManager each time the menu it sits on is hidden.
    /// </summary>
    public interface IMenuInActive
    {
        void MenuInActive();
    }
}
