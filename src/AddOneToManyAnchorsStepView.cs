/*
 * Binds the generic one-to-many anchors view to its recipe step.
 */
using UnityEngine;

public class AddOneToManyAnchorsStepView : AddOneToManyAnchorsStepView<AddOneToManyAnchorsRecipeStep> {}
