/*
 * Lets an object write its state to, and read it from, a JsonSerializer.
 */
namespace ni.serialization
{
	public interface ISerializable
	{
		void serialize(JsonSerializer serializer);
		void unSerialize(JsonSerializer serializer);
	}
}
