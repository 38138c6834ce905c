/*
 * Contract with a single Emit call that triggers a particle effect.
 */
namespace WordsGame
{
    public interface IParticlesEmitter
    {
        void Emit();
    }
}
