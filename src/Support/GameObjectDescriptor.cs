using System.Collections.Generic;
using Components;
using Core;
using ni.game.based;
using ni.game.logic.features;
using ni.serialization;
using ni.utils.str;

namespace Support
{
	/// <summary>
	/// A game object of a level: an entity with its name, role, role type, labels, features and
	/// components, read from the level's data.
	/// </summary>
	public class GameObjectDescriptor : EntityBase, ISerializable
	{
		private Str myName = Str.Empty;
		private Str myRole = Str.Empty;
		private Str myRoleType = Str.Empty;
		private readonly List<Str> myLabels = new List<Str>();
		private readonly List<FeatureBase> myFeatures = new List<FeatureBase>();
		private readonly Dictionary<int, object> myComponents = new Dictionary<int, object>();
		public bool myIsClickActionsDisabled;

		public Str getName()
		{
			return myName;
		}

		public Str getRole()
		{
			return myRole;
		}

		public Str getRoleType()
		{
			return myRoleType;
		}

		public bool hasLabel(Str label)
		{
			return myLabels.Contains(label);
		}

		public List<FeatureBase> getFeatures()
		{
			return myFeatures;
		}

		public FeatureBase getFeature(Str name)
		{
			return myFeatures.Find(feature => feature.getName() == name);
		}

		/// <summary>
		/// The features are offered the click in their order; the first that allows it runs.
		/// </summary>
		public void click()
		{
			FeatureBase feature = myFeatures.Find(candidate => candidate.isClickAllowed(this));
			if (feature != null)
			{
				feature.run();
			}
		}

		/// <summary>
		/// The pointer rests on the entity: the level's info popup shows what it provides.
		/// </summary>
		public bool hover()
		{
			return LevelObject.getLevelObject().getInfoPopup().showFor(this);
		}

		public T addComponent<T>(ComponentKey key)
		{
			myComponents[key.index] = key.component;
			return (T)key.component;
		}

		/// <summary>
		/// Null when the entity has no component at that index.
		/// </summary>
		public T getComponent<T>(int index) where T : class
		{
			object component;
			myComponents.TryGetValue(index, out component);
			return component as T;
		}

		public void serialize(JsonSerializer serializer)
		{
		}

		public void unSerialize(JsonSerializer serializer)
		{
			myName = serializer.getStr("name");
			myRole = serializer.getStr("role");
			myRoleType = serializer.getStr("roleType");
			myIsClickActionsDisabled = serializer.getBool("clickActionsDisabled");
			JsonSerializer.Array labels = serializer.getArray("labels");
			for (int i = 0; labels != null && i < labels.size(); i++)
			{
				myLabels.Add(labels.getItem(i).getStr("name"));
			}
			JsonSerializer.Array features = serializer.getArray("features");
			for (int i = 0; features != null && i < features.size(); i++)
			{
				FeatureBase feature = FeatureFabric.createFeature(features.getItem(i).getStr("name"));
				feature.unSerialize(features.getItem(i));
				myFeatures.Add(feature);
			}
		}
	}
}
