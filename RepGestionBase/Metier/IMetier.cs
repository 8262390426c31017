using RepGestionBase.Replication;

namespace RepGestionBase.Metier
{
    /// <summary>
    /// Objet métier qui se charge et rend les instructions à écrire dans la boîte de transaction.
    /// </summary>
    public interface IMetier
    {
        Instructions InstructionWrite();
        void Load(params object[] Param);
    }
}
