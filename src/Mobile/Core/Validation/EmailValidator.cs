namespace Mobile.Core.Validation;


public static class EmailValidator
{
	/// <summary>
	/// Checks an email address against a regular expression. The local part may contain letters
	/// (including š, č and ž), digits, underscore, hyphen and dot. The domain is either dot-ended
	/// labels followed by a top-level part of two or more letters, or a bracketed numeric address.
	/// </summary>
	public static bool IsValid(string email)
	{
		if (string.IsNullOrWhiteSpace(email)) return false;

		System.Text.RegularExpressions.Regex re = new('^' + "([a-zA-ZščžŠČŽ0-9_\\-\\.]+)@((\\[[0-9]{1,3}" + "\\.[0-9]{1,3}\\.[0-9]{1,3}\\.)|(([a-zA-ZščžŠČŽ0-9\\-]+\\.)+))" + "([a-zA-Z]{2,}|[0-9]{1,3})(\\]?)" + '$');

		return re.IsMatch(email);
	}
}
