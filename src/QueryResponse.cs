/// <summary>
/// Outcome of a custom level query or upload; error is a localization term shown when resultOK is
/// false.
/// </summary>
public sealed class QueryResponse
{
	public bool resultOK;
	public string error;

	public QueryResponse(bool resultOK)
	{
		this.resultOK = resultOK;
		this.error = string.Empty;
	}
}
