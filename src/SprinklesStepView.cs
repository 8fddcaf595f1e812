/*
 * Binds the generic sprinkles step view to SprinklesRecipeStep and adds nothing else.
 */
using UnityEngine;

public class SprinklesStepView : SprinklesStepView<SprinklesRecipeStep> {
}
