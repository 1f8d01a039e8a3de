// Stand-in for the Appodeal plug-in's ad targeting settings (AppodealAds.Unity.Api.UserSettings).
namespace AppodealAds.Unity.Api
{
	/// <summary>
	/// Keeps the targeting values set on it; nothing is sent anywhere.
	/// </summary>
	public class UserSettings
	{
		public enum Gender
		{
			OTHER,
			MALE,
			FEMALE
		}

		public enum Occupation
		{
			OTHER,
			WORK,
			SCHOOL,
			UNIVERSITY
		}

		public enum Relation
		{
			OTHER,
			SINGLE,
			DATING,
			ENGAGED,
			MARRIED,
			SEARCHING
		}

		public enum Smoking
		{
			NEGATIVE,
			NEUTRAL,
			POSITIVE
		}

		public enum Alcohol
		{
			NEGATIVE,
			NEUTRAL,
			POSITIVE
		}

		public string Birthday { get; private set; }

		public Gender? UserGender { get; private set; }

		public Occupation? UserOccupation { get; private set; }

		public Relation? UserRelation { get; private set; }

		public Smoking? UserSmoking { get; private set; }

		public Alcohol? UserAlcohol { get; private set; }

		public string Interests { get; private set; }

		public void setBirthday(string birthday)
		{
			Birthday = birthday;
		}

		public void setGender(Gender gender)
		{
			UserGender = gender;
		}

		public void setOccupation(Occupation occupation)
		{
			UserOccupation = occupation;
		}

		public void setRelation(Relation relation)
		{
			UserRelation = relation;
		}

		public void setSmoking(Smoking smoking)
		{
			UserSmoking = smoking;
		}

		public void setAlcohol(Alcohol alcohol)
		{
			UserAlcohol = alcohol;
		}

		public void setInterests(string interests)
		{
			Interests = interests;
		}
	}
}
