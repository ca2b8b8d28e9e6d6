/*
 * Keeps the bound game objects in the order they were bound and lets callers filter them by role.
 * The craft recipes are read once, in the constructor, from Config/craftRecipes; a missing file or
 * "recipes" array leaves the recipe table empty.
 */
using System;
using System.Collections.Generic;
using App.Config;
using ni.game.logic.craft;
using ni.game.logic.events;
using ni.game.logic.features;
using ni.serialization;
using ni.utils.str;

namespace Support
{
	/// <summary>
	/// Binds the level's game objects: a bound object is known by its role, handed to the handler
	/// of its role type and to the bind hook, and each of its features is announced with a
	/// BindFeatureEvent. It also holds the craft recipes.
	/// </summary>
	public class GameObjectDescriptorManager
	{
		/// <summary>
		/// Static, so these hooks are shared by every manager; a null hook is skipped.
		/// </summary>
		public static Action<GameObjectDescriptor> bindHook;
		public static Action<GameObjectDescriptor> unbindHook;

		private readonly List<GameObjectDescriptor> myEntities = new List<GameObjectDescriptor>();
		/// <summary>
		/// Keyed by role type: bind looks up entity.getRoleType() here, not the role.
		/// </summary>
		private readonly Dictionary<Str, Action<GameObjectDescriptor, Str>> myRoleTypeHandlers = new Dictionary<Str, Action<GameObjectDescriptor, Str>>();
		private readonly Dictionary<Str, CraftRecipe> myCraftRecipes = new Dictionary<Str, CraftRecipe>();

		public GameObjectDescriptorManager()
		{
			JsonSerializer recipes = JsonSerializer.createFromTextFile(Str.create("Config/craftRecipes"));
			JsonSerializer.Array items = recipes == null ? null : recipes.getArray("recipes");
			for (int i = 0; items != null && i < items.size(); i++)
			{
				CraftRecipe recipe = new CraftRecipe(items.getItem(i).getStr("name"));
				// Dictionary.Add throws on a duplicate key, so two recipes with the same name stop
				// the constructor.
				myCraftRecipes.Add(recipe.getName(), recipe);
			}
		}

		public void registerRoleTypeHandler(Str role, Action<GameObjectDescriptor, Str> handler)
		{
			// A second registration for the same key replaces the first handler.
			myRoleTypeHandlers[role] = handler;
		}

		public List<GameObjectDescriptor> getEntities()
		{
			return myEntities;
		}

		public List<GameObjectDescriptor> getEntitiesWithRole(Str role)
		{
			return myEntities.FindAll(entity => entity.getRole() == role);
		}

		public CraftRecipe getCraftRecipeByName(Str name)
		{
			CraftRecipe recipe;
			// An unknown name leaves recipe null, so callers get null rather than an exception.
			myCraftRecipes.TryGetValue(name, out recipe);
			return recipe;
		}

		public void bind(GameObjectDescriptor entity)
		{
			// There is no duplicate check: binding an entity twice lists it twice, and one unbind
			// then removes only its first occurrence.
			myEntities.Add(entity);
			Action<GameObjectDescriptor, Str> handler;
			if (myRoleTypeHandlers.TryGetValue(entity.getRoleType(), out handler))
			{
				handler(entity, entity.getRole());
			}
			if (bindHook != null)
			{
				bindHook(entity);
			}
			foreach (FeatureBase feature in entity.getFeatures())
			{
				// Runs after the role-type handler and the hook, once for each feature, in the
				// entity's feature order.
				GameServices.eventRouter.fireEvent(new BindFeatureEvent(entity, feature));
			}
		}

		public void unbind(GameObjectDescriptor entity)
		{
			// Runs before removal, so the hook still finds the entity in getEntities().
			if (unbindHook != null)
			{
				unbindHook(entity);
			}
			myEntities.Remove(entity);
		}
	}
}
