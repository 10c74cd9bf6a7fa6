//! SpinnerProduct Class
public class SpinnerProduct
{
    #region enums
    /// <summary>
    /// Its only value, standard, is also the default of a SpinnerType.
    /// </summary>
    public enum SpinnerType { standard };
    #endregion
}
