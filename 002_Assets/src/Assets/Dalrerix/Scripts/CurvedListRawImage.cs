/*
 * Renders a camera on demand into a RawImage's render texture and can blur the result. Render
 * clears and draws the camera's target texture. When needToBlur is set, it then runs the
 * destination texture through material passes: a copy pass into temp, a downsample, repeated
 * horizontal and vertical blur passes, and a final pass that combines temp with the blurred
 * texture back into the destination.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurvedListRawImage : MonoBehaviour
{
	/// <summary>
	/// Grey at 58/255 in each channel, with zero alpha.
	/// </summary>
	public Color clearColor = new Color(58f/255, 58f/255, 58f/255, 0f);
    public bool needToBlur = true;
    private int blurIterations = 2;
    public Material material;

    Camera cam;

    int idBlurred;

    RenderTexture temp;

    RenderTexture kis1;
    RenderTexture kis2;

    int idDir;

    /// <summary>
    /// Blur buffers are 0.2 of the destination size, rounded: a 1000×500 texture gives 200×100.
    /// </summary>
    float downSampleRate = 0.2f;

    private void Awake()
    {
        cam = GetComponent<Camera>();

        idDir = Shader.PropertyToID("_Dir");
        idBlurred = Shader.PropertyToID("_Blurred");
    }

    public void Render(RawImage destination)
    {
        RenderTexture result = destination.texture as RenderTexture;

        // 임시 저장
        RenderTexture oldTarget = RenderTexture.active;
        // 임시 할당
        RenderTexture.active = cam.targetTexture;

        // 전체 지우고
        GL.Clear(true, true, clearColor, 1f);

        // 랜더
        cam.Render();

        if (needToBlur)
        {
            if (temp == null)
            {
                // The three buffers are created only on the first blurred render, sized and
                // formatted from that destination texture, and reused afterwards.
                temp = new RenderTexture(result.width, result.height, result.depth, result.format);

                kis1 = new RenderTexture(
                    Mathf.RoundToInt(result.width * downSampleRate),
                    Mathf.RoundToInt(result.height * downSampleRate),
                    result.depth,
                    result.format
                    );

                kis2 = new RenderTexture(
                    Mathf.RoundToInt(result.width * downSampleRate),
                    Mathf.RoundToInt(result.height * downSampleRate),
                    result.depth,
                    result.format
                    );
            }
            // 임시 텍스쳐에 render
            temp.DiscardContents();
            Graphics.Blit(result, temp, material, 1);

            // 결과 텍스쳐 초기화
            result.DiscardContents();

            kis1.DiscardContents();

            // temp를 다운 샘플링
            Graphics.Blit(temp, kis1);

            // Each iteration blurs horizontally into kis2 and vertically back into kis1, so after
            // the loop the blurred image is in kis1.
            for (int i = 0; i < blurIterations; i++)
            {
                material.SetVector(idDir, new Vector4(1.0f, 0.0f, 0.0f, 0.0f));
                Graphics.Blit(kis1, kis2, material, 0);
                kis1.DiscardContents();

                material.SetVector(idDir, new Vector4(0.0f, 1.0f, 0.0f, 0.0f));
                Graphics.Blit(kis2, kis1, material, 0);
                kis2.DiscardContents();
            }

            material.SetTexture(idBlurred, kis1);
            Graphics.Blit(temp, result, material, 2);
        }
        // 최종 결과를 temp 에서 result 로 output
        destination.texture = result;
        // 할당 조각 해제
        RenderTexture.active = oldTarget;
    }
}
