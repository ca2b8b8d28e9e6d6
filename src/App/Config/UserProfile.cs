namespace App.Config
{
    /// <summary>
    /// The player's saved data: the achievement records by id.
    /// </summary>
    public class UserProfile
    {
        private readonly OrderedMap<int, Achievement> myAchievements = new OrderedMap<int, Achievement>(false, "");

        /// <summary>
        /// The achievement's record, or null when it has none.
        /// </summary>
        public Achievement C(int achieveId)
        {
            return this.myAchievements.Get(achieveId);
        }

        public void A(Achievement achieveData)
        {
            this.myAchievements.Put(achieveData.GetAchievementId(), achieveData);
        }

        /// <summary>
        /// Whether the achievement is completed.
        /// </summary>
        public bool c(int achieveId)
        {
            Achievement achieveData = this.C(achieveId);
            return achieveData != null && achieveData.GetIsCompleted();
        }

        public void A(int achieveId, bool completed)
        {
            if (this.C(achieveId) == null)
            {
                this.A(new Achievement(achieveId));
            }
            this.C(achieveId).SetIsCompleted(completed);
        }
    }
}
