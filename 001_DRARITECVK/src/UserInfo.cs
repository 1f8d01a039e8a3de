namespace DRARITEC.VK
{
    //jsonified class with user info as received from vk.com
    public class UserInfo
    {
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// Filled from the "photo_50" field.
        /// </summary>
        public string AvatarUrl { get; set; }

        public override string ToString()
        {
            // With Id "1", FirstName "A", LastName "B" and a null AvatarUrl this gives "1:A B []".
            return string.Format("{0}:{1} {2} [{3}]", Id, FirstName, LastName, AvatarUrl);
        }
    }
}
