/*
 * Contract for objects that join or leave a solver and exchange data with it.
 */
namespace Obi
{
    public interface IObiSolverClient
    {
        bool AddToSolver(object info);
        bool RemoveFromSolver(object info);
        void PushDataToSolver(ObiSolverData data);
        void PullDataFromSolver(ObiSolverData data);
    }
}
