/*
 * A reusable record of one queued add or remove of an entity, filled through SetAdd or SetRemove.
 */
namespace Core
{
    public class PendingOperation
    {
        public enum Type
        {
            Add,
            Remove
        }

        public Type type;
        public EntityBase entity;

        public void SetAdd(EntityBase entity)
        {
            this.type = Type.Add;
            this.entity = entity;
        }

        public void SetRemove(EntityBase entity)
        {
            this.type = Type.Remove;
            this.entity = entity;
        }

        /// <summary>
        /// Drops only the entity reference; type keeps its last value until the next SetAdd or
        /// SetRemove.
        /// </summary>
        public void Clear()
        {
            this.entity = null;
        }
    }
}
