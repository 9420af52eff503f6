namespace Activation {
    /// <summary>
    /// A feature check that reports whether it is available and gives a title to show.
    /// </summary>
    public interface IStatusProvider
    {
        bool IsAvailable();
        string Title { get; }
    }
}
