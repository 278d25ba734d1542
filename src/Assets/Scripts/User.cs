/// <summary>
/// Вошедший пользователь
/// </summary>
public class User
{
	/// <summary>
	/// All four are assigned only in the constructor, and the private setters keep them read-only
	/// outside the class.
	/// </summary>
	public long Id { get; private set; }
	public string Login { get; private set; }
	public string Email { get; private set; }
	public string Logo { get; private set; }

	public User(long id, string login, string email, string logo)
	{
		Id = id;
		Login = login;
		Email = email;
		Logo = logo;
	}
}
