// Stand-in for the result classes of Prime31's Facebook plugin: plain data, with the members the
// game reads (the player's profile and the friends list).
using System.Collections.Generic;

public class FacebookMeResult
{
	public string id;
	public string first_name;
	public string last_name;
	public string email;
}

public class FacebookFriend
{
	public string id;
	public string name;
}

public class FacebookFriendsResult
{
	public List<FacebookFriend> data = new List<FacebookFriend>();
}
