/*
 * Concrete BaseObjectDescription with no added behavior, used by test scenes.
 */
namespace InteractableDescription.Test {
	public class ObjectDescriptionTest : BaseObjectDescription {}
}
