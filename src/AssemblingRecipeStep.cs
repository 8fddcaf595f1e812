/*
 * Reads an assembling step. After the base parsing, the optional assemblingType attribute is
 * stored and later compared with each AssembleController's AssemblingType to choose which parts
 * this step drives. When the attribute is missing, the field keeps its initial value.
 */
using System.Security;

///<summary>
///Assembling recipe steps store the dessert to assemble inside the "item" tag.
///An assembling recipe will contain two kind of assemblable things : cut and spread.
///Cut can be taken on top of the deserts.
///Spread can not be easly taken off , they should be activated by pressing on the items. 
///</summary>
public class AssemblingRecipeStep : RecipeStep
{
	// Constants //
	protected const string ASSEMBLING_TYPE_TAG = "assemblingType";

	// Properties //
	private string m_AssemblingType = string.Empty;
	
	public string AssemblingType
	{
		get { return m_AssemblingType; }
	}

	public AssemblingRecipeStep(SecurityElement child) : base(child)
	{
	}

	//RecipeStep
	protected override void LoadStep(SecurityElement child)
	{
		base.LoadStep(child);
		
		if(child.Attributes != null && child.Attributes.ContainsKey(ASSEMBLING_TYPE_TAG))
		{
			// Comparison with the controllers is exact string equality, so letter case must match.
			m_AssemblingType = child.Attribute(ASSEMBLING_TYPE_TAG);
		}
	}
}
