using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using Pelsara.Framework.Social.Facebook;

namespace Pelsara.LaneRacers.Social
{
	/// <summary>
	/// Facebook service for this game: requests a friend page with name, picture and country, and
	/// caches each new friend once by id.
	/// </summary>
	public class LaneRacersFacebookService : FacebookService
	{
		private const string QUERY_PROPERTY_NAME_KEY = "name";

		public LaneRacersFacebookService()
		{

		}

		public override void LoadFriends()
		{
			// Braces around the inner location field are doubled because String.Format treats
			// single braces as placeholders. Height and width both take index 1, so the picture is
			// asked for as a 128 by 128 square, and at most 10 friends come back per request.
			string queryString = String.Format("/me/friends?fields=id,{0},picture.height({1}).width({1}),location{{location}}&limit={2}",
			                                   QUERY_PROPERTY_NAME_KEY,
			                                   QUERY_PROPERTY_PICTURE_SIZE,
			                                   QUERY_PROPERTY_FRIENDS_LIMIT);

			FB.API(queryString, HttpMethod.GET, ParseFriendsData);
		}

		protected override void ParseFriendsData(IGraphResult result)
		{
			// If there is an error during Facebook API call, report the failure.
			if (!String.IsNullOrEmpty(result.Error))
			{
				DispatchOnFriendsLoadedFailEvent(result);
			}
			else
			{
				object data;
				// A response without a data entry still counts as loaded, just with no new friends
				// added.
				if (result.ResultDictionary.TryGetValue("data", out data))
				{
					// The Facebook SDK hands back parsed JSON arrays as List<object> and objects
					// as IDictionary<string, object>, hence these casts.
					List<Object> friendDictionaries = (List<Object>) data;
					foreach (object entry in friendDictionaries)
					{
						FacebookUser friend = new FacebookUser();
						IDictionary<string, object> facebookUserDictionary = (IDictionary<string, object>) entry;
						// If this is a valid user with unique and non empty Id
						if (Utilities.TryGetValue(facebookUserDictionary, "id", out friend.Id))
						{
							// If this user already exists, do not overwrite it.
							if (friends.Any(facebookUser => facebookUser.Id == friend.Id)) continue;

							// Name, picture and country are optional; a missing key leaves that
							// field at its default and the friend is still added.
							Utilities.TryGetValue(facebookUserDictionary, QUERY_PROPERTY_NAME_KEY, out friend.Name);

							// Get the picture url of the user with appropriate size.
							IDictionary<string, object> pictureDictionary;
							IDictionary<string, object> pictureDataDictionary;
							if (Utilities.TryGetValue(facebookUserDictionary, "picture", out pictureDictionary))
							{
								if (Utilities.TryGetValue(pictureDictionary, "data", out pictureDataDictionary))
								{
									Utilities.TryGetValue(pictureDataDictionary, "url", out friend.PictureUrl);
								}
							}

							// Get the location of the user.
							IDictionary<string, object> locationDictionary;
							IDictionary<string, object> countryDictionary;
							// Country sits two levels down, under location.location, matching the
							// nested field in the query.
							if (Utilities.TryGetValue(facebookUserDictionary, "location", out locationDictionary))
							{
								if (Utilities.TryGetValue(locationDictionary, "location", out countryDictionary))
								{
									Utilities.TryGetValue(countryDictionary, "country", out friend.Location);
								}
							}

							// Add new friend to cache
							friends.Add(friend);
						}
					}
				}

				// Set before dispatching so listeners see the loaded flag already true.
				areFriendsLoaded = true;
				DispatchOnFriendsLoadedSuccessEvent();
			}
		}
	}
}
