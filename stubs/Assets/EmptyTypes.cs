// Stand-in for the Battlehub, Obi and Mesh Baker types that the asset fragments in src/ name: empty.
namespace Battlehub.Integration
{
	public class IntegrationArgs { }
}

namespace Obi
{
	public class ObiSolverData { }
}

namespace DigitalOpus.MB.Core
{
	public class ShaderTextureProperty { }
}
