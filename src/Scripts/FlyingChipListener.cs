/*
 * Declares callbacks fired when flying chips reach an individual pot, a common pot, or Ava.
 */
using UnityEngine;

public interface FlyingChipListener
{
	void FlyingToIndividualPotDone(int srv6h, int srvPos);
	void FlyingToIndividualPotDone(int srv6h, int srvPos, long koin);
	void FlyingToCommonPotDone(int pot);
	void FlyingToCommonPotDone(int pot, long koin);
	void FlyingToAvaDone();
}
