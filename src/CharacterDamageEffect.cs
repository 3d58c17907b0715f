/*
 * Drives short material-property flashes on a character's renderers: a hit flash, a timed buff or
 * test tint, and a spawn fade of the diffuse power. SetMeshRenderer(List) must run first, with
 * Character already set, because it builds m_DefaultMaterial, the map from each renderer to its
 * original shared material array. Every other path walks that map, and RecoveryMaterial reassigns
 * it to undo an effect. Each effect reads instanced copies through Renderer.materials, stores them
 * in m_mtTempTest, and writes rim color, rim power, rim-in and diffuse power into the copies whose
 * shader is one of the two rim shaders. Ending an effect restores the shared arrays and destroys
 * the collected copies. m_bDamageProcess is false while a hit flash runs, and m_bBuffDamageProcess
 * is true while a timed tint runs; together they keep the two coroutines from overlapping.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ObteVex;

public class CharacterDamageEffect : KSMono
{
    /// <summary>
    /// Step counter for DamageProcess: steps 0 to 7 apply the hit values, and reaching 8 ends the
    /// flash.
    /// </summary>
    int m_nDamageStateIndex = 0;
    float m_fSelfLight = 0;

	/// <summary>
	/// Each ...Default field holds the value read from m_mtDefault before an effect starts; the
	/// paired field holds the value the effect writes.
	/// </summary>
	float m_fRimPowerDefault;
	float m_fRimPower;
	
	float m_fRimIn = 0;
	float m_fRimInDefault;
	
	float m_fHitPowerDefault;
	float m_fHitPower;

	float m_diffusefPowerDefault = 0;
	float m_diffusefPower;

	/// <summary>
	/// True when no hit flash is running. DamageEffect sets it false, and DamageProcess sets it
	/// back on step 8.
	/// </summary>
	bool m_bDamageProcess = true;
	Color m_crDamageDefault = new Color(0, 0, 0, 1);
	Color m_crDamage = new Color(0, 0, 0, 1);
	
	Color m_crRimMainColorDefault = new Color(0, 0, 0, 1);
	Color m_crRimMainColor = new Color(0, 0, 0, 1);




    CharacterBase m_Character;
	public CharacterBase Character
	{
		get { return m_Character; }
		set { m_Character = value; }
	}

    public Renderer[] m_MeshRenderer;
    /// <summary>
    /// Built by SetMeshRenderer(List). It holds only renderers that have at least one material with
    /// a listed shader, each mapped to the sharedMaterials array captured at that moment.
    /// </summary>
    public Dictionary<Renderer,Material[]> m_DefaultMaterial;
    /// <summary>
    /// Material read for the default values; which material it is depends on whichever call filled
    /// it first.
    /// </summary>
    Material m_mtDefault;
    Material m_mtTemp;

	int m_nArrayCount = 0;
	int m_nArrayCount2 = 0;
	public Renderer m_rdTemp = null;
	//---------------------------------------------------------------------------------------------------
	public List<Material> m_mtTempTest = new List<Material>();
	public float m_fNextStateTime = 0.02f;
	public float NpcspwanTime = 0.5f;
	/// <summary>
	/// Sets the diffuse power on every rim-shader copy for the first frame of a spawn fade, and
	/// records the fade length that SpwanProcess divides by. Defaults are read, and anything is
	/// written, only if m_mtDefault uses a rim shader.
	/// </summary>
	public void SetSpawnMaterial(float diffusefPower, float spwanTime)
	{
		m_diffusefPower = diffusefPower;
		NpcspwanTime = spwanTime;

		// Reading Renderer.material gives renderer 0 its own instanced copy, so later reads of
		// m_mtDefault see that copy rather than the shared asset.
		if (m_mtDefault == null) { if (m_MeshRenderer.Length > 0) m_mtDefault = m_MeshRenderer[0].material; }

		if (m_mtDefault.shader.name == "Britevik/matcap" || m_mtDefault.shader.name == "Britevik/CartoonRim")
		{

			m_diffusefPowerDefault = m_mtDefault.GetFloat("_Diffuse_power");
			
			m_crDamageDefault = m_mtDefault.GetColor("_RimColor");
			m_fRimPowerDefault = m_mtDefault.GetFloat("_RimPower");
			m_fRimInDefault = m_mtDefault.GetFloat("_RimIn");

			var e = m_DefaultMaterial.GetEnumerator();

			while (e.MoveNext())
			{
				m_nArrayCount2 = e.Current.Value.Length - 1;
				// Counts down from the stored array length but indexes the renderer's current
				// materials array, so both arrays are expected to have the same length.
				for (int nMeshIndex = m_nArrayCount2; nMeshIndex >= 0; --nMeshIndex)
				{
					m_mtTempTest.Add(e.Current.Key.materials[nMeshIndex]);

					if (null != m_mtTempTest[m_mtTempTest.Count -1])
					{
						if (m_mtTempTest[m_mtTempTest.Count - 1].shader.name == "Britevik/matcap" || m_mtTempTest[m_mtTempTest.Count - 1].shader.name == "Britevik/CartoonRim")
						{
							m_mtTempTest[m_mtTempTest.Count - 1].SetFloat("_Diffuse_power", m_diffusefPower);
						}
					}
				}
			}

		}


	}

	/// <summary>
	/// Called repeatedly with the elapsed spawn time; each call appends fresh copies to
	/// m_mtTempTest, which Spawn_RecoveryMaterial later destroys.
	/// </summary>
	public void SpwanProcess(float spwanTime)
	{
		float diffusePowerMax = 10;
		// Linear fade from 10 down to the default over NpcspwanTime seconds. With default 1,
		// NpcspwanTime 0.5 and spwanTime 0.25: 10 - (9 / 0.5) * 0.25 = 5.5; at 0.5 it reaches 1.
		// Later times fall below the default, so the value is held at the default.
		m_diffusefPower = diffusePowerMax - ( (diffusePowerMax - m_diffusefPowerDefault) / NpcspwanTime) * spwanTime;

		if (m_mtDefault == null)
		{
			if (m_MeshRenderer.Length > 0) m_mtDefault = m_MeshRenderer[0].material;
		}
		var e = m_DefaultMaterial.GetEnumerator();

		while (e.MoveNext())
			{
	
				m_nArrayCount2 = e.Current.Value.Length - 1;
				for (int nMeshIndex = m_nArrayCount2; nMeshIndex >= 0; --nMeshIndex)
				{
					m_mtTempTest.Add(e.Current.Key.materials[nMeshIndex]);

					if (null != m_mtTempTest[m_mtTempTest.Count -1])
					{
						if (m_mtTempTest[m_mtTempTest.Count - 1].shader.name == "Britevik/matcap" || m_mtTempTest[m_mtTempTest.Count - 1].shader.name == "Britevik/CartoonRim")
						{	
							//타겟은 디폴트값 까지;
							if (m_diffusefPower <= m_diffusefPowerDefault )
							{
								m_mtTempTest[m_mtTempTest.Count - 1].SetFloat("_Diffuse_power", m_diffusefPowerDefault);
							}
							else
							{
								m_mtTempTest[m_mtTempTest.Count - 1].SetFloat("_Diffuse_power", m_diffusefPower);
							}
						}
					}
				}
			}


		
	}
	//머테리얼 변화 종료 및 임시변수에 담은 머테리얼을 삭제한다
	public void Spawn_RecoveryMaterial()
	{
		// The shared arrays go back first; after that the copies in m_mtTempTest are no longer on
		// any renderer and can be destroyed.
		RecoveryMaterial();

		if (m_mtTempTest != null)
		{
			for (int i = 0; i < m_mtTempTest.Count; i++)
			{
				Destroy(m_mtTempTest[i]);
			}
			m_mtTempTest.Clear();
		}		
	}

	/// <summary>
	/// Timed hit tint lasting aniTime seconds, run through BuffDamageProcess. Because it sets
	/// m_bBuffDamageProcess, DamageEffect is blocked until the tint ends.
	/// </summary>
	public void TestDamageEffect(int pStance, float aniTime)
    {
		// First-time default lookup: start with renderer 0's instanced material, then scan every
		// stored renderer; the last material found with a listed shader replaces it.
		if(m_mtDefault == null)
		{
			if(m_MeshRenderer.Length > 0)
			{
				m_mtDefault = m_MeshRenderer[0].material;

				var e = m_DefaultMaterial.GetEnumerator();

				while (e.MoveNext())
				{
					m_nArrayCount2 = e.Current.Value.Length - 1;
					for (int nMeshIndex = m_nArrayCount2; nMeshIndex >= 0; --nMeshIndex)
					{
						m_mtTemp = e.Current.Key.materials[nMeshIndex];

						if (null != m_mtTemp)
						{
							if (m_mtTemp.shader.name == "Britevik/matcap" || m_mtTemp.shader.name == "Britevik/CartoonRim" || m_mtTemp.shader.name == "Blame/NPCCube" || m_mtTemp.shader.name == "Blame/Cube" || m_mtTemp.shader.name == "Blame / NoCube")
							{
								m_mtDefault = m_mtTemp;
							}
						}
					}
				}
			}
		}

        // A flash interrupted partway leaves the counter between 1 and 7; resetting it lets the
        // next DamageProcess run all eight steps.
        if(m_nDamageStateIndex > 0 && m_nDamageStateIndex < 8)
        {
            m_nDamageStateIndex = 0;
        }


		// If a hit flash is running, stop every coroutine and restore the materials before this
		// tint starts, then mark the flash as idle.
		if (!m_bDamageProcess)
		{
			EndBuffDamageEffect(true);
			m_bDamageProcess = true;
		}

		// Values are chosen only for rim shaders. For other shaders the fields keep earlier
		// values, and ProcessMaterialColor writes only to rim-shader copies anyway.
		if (m_mtDefault.shader.name == "Britevik/CartoonRim" || m_mtDefault.shader.name == "Britevik/matcap")
		{
			m_crDamageDefault = m_mtDefault.GetColor("_RimColor");
			m_fRimPowerDefault = m_mtDefault.GetFloat("_RimPower");
			m_fRimInDefault = m_mtDefault.GetFloat("_RimIn");
			m_diffusefPowerDefault = m_mtDefault.GetFloat("_Diffuse_power");
            m_crDamage = new Color(1.0f, 0.5f, 0.0f, 1.0f);
            m_fRimPower = 1.5f;
            m_fRimIn = 1.0f;
            if (m_Character.m_CharacterType == eCharacter.eWarrior)
            {
                m_crDamage = new Color(1f, 0.5f, 0.0f, 1.0f);
                m_fRimPower = 1;
                m_fRimIn = 0.5f;
				m_diffusefPower = 1.5f;
			}
            else if (m_Character.m_CharacterType == eCharacter.eWizard)
            {
				m_crDamage = new Color(1f, 0.5f, 0.0f, 1.0f);
				m_fRimPower = 1;
                m_fRimIn = 0.5f;
				m_diffusefPower = 1.5f;
			}
            else
            {
                // Characters other than warrior and wizard get a red rim; hero NPCs get blue
                // instead.
                m_crDamage = new Color(0.7333f, 0.1294f, 0.1294f, 1.0f);
                if (m_Character.m_CharacterType == eCharacter.eHERONPC)
                {
                    m_crDamage = new Color(0.1294f, 0.4588f, 0.7333f, 1.0f);
                }
				m_fRimPower = 1.8f;
                m_fRimIn = 0.55f;
				m_diffusefPower = 0.35f;
			}
		}

		m_fNextStateTime = aniTime;
        m_bBuffDamageProcess = true;
	    StartCoroutine("BuffDamageProcess");
	}
    bool m_bBuffDamageProcess = false;
    /// <summary>
    /// Tints for the newest effect buff, but only when that buff has just started. Traits without a
    /// case return after any running flash has already been stopped, but before a tint starts.
    /// </summary>
    public void BuffDamageEffect()
    {
		if (m_mtDefault == null)
        {
			if (m_MeshRenderer.Length > 0)
				m_mtDefault = m_MeshRenderer[0].material;
		}

		BuffData newBuff = m_Character.m_BuffController.FindNewEffectBuff();
        if (null != newBuff)
        {
            if (newBuff.m_BuffState == BuffData.eBuffState.eSTART)
            {
                if (!m_bDamageProcess)
                {
                    EndBuffDamageEffect(true);
                    m_bDamageProcess = true;
                }
                switch (newBuff.m_eTrait)
                {
                    case eBuff_Trait.ePOISION:
                        m_crDamage = new Color(0, 0.8f, 0, 1);
                        m_fRimPower = 0.9f;
                        m_fRimIn = 0.5f;
                        m_fHitPower = 1.2f;
                        break;
                    case eBuff_Trait.eFROZEN:
                        m_crDamage = new Color(0, 0, 0.8f, 1);
                        m_fRimPower = 0.9f;
                        m_fRimIn = 0.5f;
                        m_fHitPower = 1.2f;
                        break;
                    case eBuff_Trait.eENRAGED:
                        m_crDamage = new Color(0.8f, 0, 0, 1);
                        m_fRimPower = 1f;
                        m_fRimIn = 3f;
                        m_fHitPower = 0.5f;
                        break;
                    default:
                        return; // switch 단독 명령어가 됨으로 return을 활용해 break로 빠져나오지 않는다
				}
				if (m_mtDefault.shader.name == "Britevik/matcap" || m_mtDefault.shader.name == "Britevik/CartoonRim")
                {
                    m_crDamageDefault = m_mtDefault.GetColor("_RimColor");
                    m_fRimPowerDefault = m_mtDefault.GetFloat("_RimPower");
                    m_fRimInDefault = m_mtDefault.GetFloat("_RimIn");
					m_diffusefPowerDefault = m_mtDefault.GetFloat("_Diffuse_power");
				}


				// For example, a life time of 3 and a special time of 5 give a 5 second tint.
				m_fNextStateTime = Mathf.Max(newBuff.m_fLifeTime, newBuff.m_fSpecialTime);
                m_bBuffDamageProcess = true;
                StartCoroutine("BuffDamageProcess");
            }
        }
    }
    /// <summary>
    /// Does nothing when no default material was ever found. StopAllCoroutines halts DamageProcess
    /// and BuffDamageProcess alike, so an interrupted flash leaves m_bDamageProcess false; callers
    /// that interrupt a flash set it back themselves.
    /// </summary>
    public void EndBuffDamageEffect(bool p_bOnlyStop)
    {
        if (m_mtDefault == null)
            return;
		
        StopAllCoroutines();
        RecoveryMaterial();

        if(m_mtTempTest != null)
        {
            for(int i = 0; i < m_mtTempTest.Count; i++)
            {
                Destroy(m_mtTempTest[i]);
            }
            m_mtTempTest.Clear();
        }

        m_bBuffDamageProcess = false;
	}

    /// <summary>
    /// Starts a hit flash only when none is running and no timed tint is active; otherwise the call
    /// is ignored.
    /// </summary>
    public void DamageEffect()
    {
        if (m_bDamageProcess && !m_bBuffDamageProcess)
        {
            m_bDamageProcess = false;
            m_fNextStateTime = 0.02f;
            if (m_MeshRenderer.Length > 0)
            {
                m_nArrayCount = m_MeshRenderer.Length - 1;
                // With no default yet, take the shared material of the first renderer using a rim
                // shader and read its defaults. If none matches, the last non-null shared material
                // checked stays in m_mtDefault, and no defaults are read.
                if (m_mtDefault == null)
                {
                    for (int i = 0; i <= m_nArrayCount; ++i)
                    {
                        m_rdTemp = m_MeshRenderer[i];
                        if (m_rdTemp == null)
                            continue;

                        m_mtDefault = m_rdTemp.sharedMaterial;
                        if (m_mtDefault == null)
                            continue;

                        if (m_mtDefault.shader.name == "Britevik/matcap" || m_mtDefault.shader.name == "Britevik/CartoonRim")
                        {
                            m_crDamageDefault = m_mtDefault.GetColor("_RimColor");
                            m_fRimPowerDefault = m_mtDefault.GetFloat("_RimPower");
                            m_fRimInDefault = m_mtDefault.GetFloat("_RimIn");
                            m_diffusefPowerDefault = m_mtDefault.GetFloat("_Diffuse_power");
                            m_fNextStateTime = 0.02f;
                            break;
                        }
                    }
                }
            }
            StartCoroutine("DamageProcess");
        }
    }
	/// <summary>
	/// Runs eight passes. Passes one to seven apply the hit values and wait m_fNextStateTime (0.02
	/// s from DamageEffect), about 0.14 s in all. The eighth pass restores everything, and the loop
	/// exits because m_bDamageProcess is true again.
	/// </summary>
	IEnumerator DamageProcess()
	{
        while(!m_bDamageProcess)
        {
            if(m_nDamageStateIndex >= 0 && m_nDamageStateIndex <= 7)
            {
                // Warrior and wizard get one set of hit values, all other types another; the
                // values are the same on every step.
                if (m_Character.m_CharacterType == eCharacter.eWarrior || m_Character.m_CharacterType == eCharacter.eWizard)
                {
					m_crDamage = new Color(0.298f, 0.278f, 0.255f, 1.0f);
					m_fRimPower = 0.7f;
                    m_fRimIn = 0.65f;
					m_diffusefPower = 0.85f;
				}
                else
                {
					m_crDamage = new Color(0.314f, 0.282f, 0.1725f, 1.0f);
					m_fRimPower = 1.8f;
                    m_fRimIn = 0.5f;
					m_diffusefPower = 1.5f;
				}
            }
            m_nDamageStateIndex++;


            // Resetting the fields only affects later writes; the visible reset comes from
            // RecoveryMaterial reassigning the original arrays.
            if (m_nDamageStateIndex == 8)
            {
                m_crDamage = m_crDamageDefault;
                m_fRimPower = m_fRimPowerDefault;
				m_diffusefPower = m_diffusefPowerDefault;
				m_nDamageStateIndex = 0;
                m_bDamageProcess = true;
                RecoveryMaterial();
                if (m_mtTempTest != null)
                {
                    for (int i = 0; i < m_mtTempTest.Count; i++)
                    {
                        Destroy(m_mtTempTest[i]);
                    }
                    m_mtTempTest.Clear();
                }
            }

            if (!m_bDamageProcess)
            {
                ProcessMaterialColor();
                if (m_nDamageStateIndex == 0)
                {
                    StopCoroutine("DamageProcess");
                }
                yield return new WaitForSeconds(m_fNextStateTime);
            }
        }
	}
    /// <summary>
    /// One write of the current values, a wait of m_fNextStateTime, then a full end that restores
    /// the materials and destroys the copies.
    /// </summary>
    IEnumerator BuffDamageProcess()
    {
        ProcessMaterialColor();
        yield return new WaitForSeconds(m_fNextStateTime);
        EndBuffDamageEffect(false);
    }
    /// <summary>
    /// Each call reads Renderer.materials again and appends the copies to m_mtTempTest. Only copies
    /// using one of the two rim shaders receive the four values.
    /// </summary>
    void ProcessMaterialColor()
    {
        var e = m_DefaultMaterial.GetEnumerator();

		while (e.MoveNext())
		{
			m_nArrayCount2 = e.Current.Value.Length - 1;
			for (int nMeshIndex = m_nArrayCount2; nMeshIndex >= 0; --nMeshIndex)
			{
                m_mtTempTest.Add(e.Current.Key.materials[nMeshIndex]);
                if (null != m_mtTempTest[m_mtTempTest.Count - 1] && (m_mtTempTest[m_mtTempTest.Count - 1].shader.name == "Britevik/matcap" || m_mtTempTest[m_mtTempTest.Count - 1].shader.name == "Britevik/CartoonRim"))
				{
                    m_mtTempTest[m_mtTempTest.Count - 1].SetColor("_RimColor", m_crDamage);

					m_mtTempTest[m_mtTempTest.Count - 1].SetFloat("_Diffuse_power", m_diffusefPower);
					m_mtTempTest[m_mtTempTest.Count - 1].SetFloat("_RimPower", m_fRimPower);
					m_mtTempTest[m_mtTempTest.Count - 1].SetFloat("_RimIn", m_fRimIn);
				}
			}
		}
	}
    /// <summary>
    /// Renderers with no stored entry are left as they are. A single-material renderer is restored
    /// through material; any other through materials, with the whole stored array.
    /// </summary>
    public void RecoveryMaterial()
    {
        for (int i = 0; i < m_MeshRenderer.Length; i++)
        {
            if (m_DefaultMaterial.ContainsKey(m_MeshRenderer[i]))
            {
                if (m_DefaultMaterial[m_MeshRenderer[i]].Length == 1)
                {
                    m_MeshRenderer[i].material = m_DefaultMaterial[m_MeshRenderer[i]][0];
				}
                else
                {
                    m_MeshRenderer[i].materials = m_DefaultMaterial[m_MeshRenderer[i]];
                }
            }
        }
    }

    /// <summary>
    /// Replaces the renderer at Index only if the old one has a material with a listed shader. The
    /// old key is removed and the new renderer's shared array is stored. Dictionary.Add throws if
    /// p_meshReneres is already a key.
    /// </summary>
    public void SetMeshRenderer(Renderer p_meshReneres, int Index)
    {
        if(m_MeshRenderer.Length > 0)
        {
            for(int j = 0; j < m_MeshRenderer[Index].sharedMaterials.Length; j++)
            {
                if (m_MeshRenderer[Index].sharedMaterials[j] != null)
                {
                    if (m_MeshRenderer[Index].sharedMaterials[j].shader.name == "Blame/NoCube" || m_MeshRenderer[Index].sharedMaterials[j].shader.name == "Blame/Cube" || m_MeshRenderer[Index].sharedMaterials[j].shader.name == "Blame/NPCCube" || m_MeshRenderer[Index].sharedMaterials[j].shader.name == "Britevik/matcap" || m_MeshRenderer[Index].sharedMaterials[j].shader.name == "Britevik/CartoonRim")
                    {
                        m_DefaultMaterial.Remove(m_MeshRenderer[Index]);
                        m_DefaultMaterial.Add(p_meshReneres, p_meshReneres.sharedMaterials);
                        // Keeps the previous default when the new renderer has no material at slot
                        // j.
                        m_mtDefault = j < p_meshReneres.sharedMaterials.Length ? p_meshReneres.sharedMaterials[j] : m_mtDefault;
                        m_MeshRenderer[Index] = p_meshReneres;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Duplicate renderers in the list make Dictionary.Add throw. An empty list leaves
    /// m_DefaultMaterial as it was, which may still be null.
    /// </summary>
    public void SetMeshRenderer(List<Renderer> p_meshReneres)
    {
        m_MeshRenderer = new Renderer[p_meshReneres.Count];

        for (int i = 0; i < m_MeshRenderer.Length; ++i)
            m_MeshRenderer[i] = p_meshReneres[i];

        if (m_MeshRenderer.Length > 0)
        {
            m_DefaultMaterial = new Dictionary<Renderer, Material[]>();

            for (int i = 0; i < m_MeshRenderer.Length; i++)
            {
                // The break after the Add means each renderer is stored once, on its first
                // matching material. m_mtDefault ends up as that material of the last matching
                // renderer.
                for (int j = 0; j < m_MeshRenderer[i].sharedMaterials.Length; j++)
                {
                    if (m_MeshRenderer[i].sharedMaterials[j] != null)
                    {
                        if (m_MeshRenderer[i].sharedMaterials[j].shader.name == "Blame/NoCube" || m_MeshRenderer[i].sharedMaterials[j].shader.name == "Blame/Cube" || m_MeshRenderer[i].sharedMaterials[j].shader.name == "Blame/NPCCube" || m_MeshRenderer[i].sharedMaterials[j].shader.name == "Britevik/matcap" || m_MeshRenderer[i].sharedMaterials[j].shader.name == "Britevik/CartoonRim")
                        {
                            m_DefaultMaterial.Add(m_MeshRenderer[i], m_MeshRenderer[i].sharedMaterials);
                            m_mtDefault = m_MeshRenderer[i].sharedMaterials[j];
                            // Needs Character set before this call. SetColor on a shared material
                            // changes the asset for every renderer that uses it.
                            if (m_Character.m_CharacterType == eCharacter.eHERONPC)
                            {
                                m_mtDefault.SetColor("_RenderBehindColor", new Color(0.9176f, 0.8745f, 0.2706f, 1));
                            }
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Has no body; calling it changes nothing.
    /// </summary>
    public void InitMaterial()
    {
        
    }

    public Renderer[] MeshRenderer
    {
        get { return m_MeshRenderer; }
    }

    /// <summary>
    /// Overrides the base's parameterless Destroy with an empty body; the Destroy calls above that
    /// pass a material resolve to the one-argument overload instead.
    /// </summary>
    protected override void Destroy()
    {

    }
}
