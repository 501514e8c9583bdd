/*
 * Delegate type for callbacks that take one IntegrationArgs value and return nothing.
 */
namespace Battlehub.Integration
{
    public delegate void IntegrationHandler(IntegrationArgs args);
}
