namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// C# wrapper for "com.google.android.gms.common.api.Result".
    /// </summary>
	public interface Result
	{
		/// <summary>
		/// Callers check this status before reading any other result data.
		/// </summary>
		Status getStatus ();
	}
}
