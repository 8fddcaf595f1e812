/*
 * Binds the generic slush-pouring step view to SlushPouringRecipeStep and adds nothing else.
 */
using UnityEngine;

public class SlushPouringStepView : SlushPouringStepView<SlushPouringRecipeStep> {
}
