/*
 * Static lookups on game object descriptors (their role, their actor work feature, a feature's
 * timer tween, the click flag), plus a search of the descriptor manager's entities by label.
 */
using System.Collections.Generic;
using App.Config;
using Core;
using ni.game.logic.features;
using ni.utils.str;
using Support;

namespace ni.game.logic
{
	public static class EntityUtils
	{
		public static Str getRole(GameObjectDescriptor entity)
		{
			return entity.getRole();
		}

		public static ActorWorkFeature getActorWorkFeature(GameObjectDescriptor entity)
		{
			// Null when the entity has no feature under that name or the feature is of another
			// type.
			return entity.getFeature(SystemStrings.str_actorWork) as ActorWorkFeature;
		}

		public static TimerTween getTimerTween(GameObjectDescriptor entity, FeatureBase feature)
		{
			return feature.getTimerTween();
		}

		public static bool isClickActionsDisabled(EntityBase entity)
		{
			GameObjectDescriptor descriptor = entity as GameObjectDescriptor;
			// An entity that is not a descriptor counts as clickable.
			return descriptor != null && descriptor.myIsClickActionsDisabled;
		}
	}

	public static class EntityFinder
	{
		public static List<EntityBase> findByLabel(Str label)
		{
			return GameServices.gameObjectDescriptorManager.getEntities().FindAll(entity => entity.hasLabel(label)).ConvertAll(entity => (EntityBase)entity);
		}
	}
}
