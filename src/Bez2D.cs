/*
 * Evaluates cubic Bezier curves as easing functions that map an input in [0,1] to an eased value.
 * Bez2D stores the curve in polynomial form. Given an x, it finds the curve parameter t whose x
 * matches with a few Newton steps, then returns the y at that t. EasingFunction wraps a curve with
 * endpoints fixed at (0,0) and (1,1) and exposes shared preset instances.
 */
using UnityEngine;

class Bez2D {
    public static float bezierLengthPrecision = 100f;
    public static int refinementIterations = 5;
    public static float veryLargeNumber = 10000000f;

    private float A;
    private float B;
    private float C;
    private float D;
    private float E;
    private float F;
    private float G;
    private float H;

    /// <summary>
    /// Fixes the endpoints at the origin and (1,1), so only the two control points shape the curve.
    /// </summary>
    public Bez2D(Vector2 controlPoint1, Vector2 controlPoint2) {
        Init(new Vector2(0f, 0f), new Vector2(1f, 1f), controlPoint1, controlPoint2);
    }

    public Bez2D(Vector2 start, Vector2 end, Vector2 controlPoint1, Vector2 controlPoint2) {
        Init(start, end, controlPoint1, controlPoint2);
    }

    private void Init(Vector2 start, Vector2 end, Vector2 controlPoint1, Vector2 controlPoint2) {
        float x1 = start.x;
        float y1 = start.y;
        float x2 = controlPoint1.x;
        float y2 = controlPoint1.y;
        float x3 = controlPoint2.x;
        float y3 = controlPoint2.y;
        float x4 = end.x;
        float y4 = end.y;

        // Power-basis coefficients: x(t) = A t^3 + B t^2 + C t + D, with E to H doing the same for
        // y.
        A = x4 - (3 * x3) + (3 * x2) - x1;
        B = (3 * x3) - (6 * x2) + (3 * x1);
        C = (3 * x2) - (3 * x1);
        D = x1;

        E = y4 - (3 * y3) + (3 * y2) - y1;
        F = (3 * y3) - (6 * y2) + (3 * y1);
        G = (3 * y2) - (3 * y1);
        H = y1;
    }

    public float BezierFunction(float x) {
        // Newton's method on x(t) = x, starting from t = x. slopeFromT is the reciprocal of dx/dt,
        // so each step divides the error by the derivative. The slope clamp limits the step where
        // dx/dt is near zero, and the t clamp keeps the parameter on the curve.
        float t = x;
        for (int i = 0; i < refinementIterations; i++) {
            float currentX = xFromT(t);
            float currentSlope = slopeFromT(t);
            currentSlope = Mathf.Clamp(currentSlope, -veryLargeNumber, veryLargeNumber);
            t -= (currentX - x) * currentSlope;
            t = Mathf.Clamp(t, 0, 1);
        }

        // Example: for easeInOut, x(0.5) is exactly 0.5, so t stays 0.5 and y(0.5) = -2·0.125 +
        // 3·0.25 = 0.5.
        return yFromT(t);
    }

    public float slopeFromT(float t) {
        return 1f / ((3 * this.A * t * t) + (2 * this.B * t) + C);
    }

    public float xFromT(float t) {
        return this.A * (t * t * t) + this.B * (t * t) + this.C * t + this.D;
    }

    public float yFromT(float t) {
        return this.E * (t * t * t) + this.F * (t * t) + this.G * t + this.H;
    }
}
public class EasingFunction {
    public static readonly EasingFunction easeOut = new EasingFunction(new Vector2(0.4f, 0.9f), new Vector2(0.5f, 0.9f));
    public static readonly EasingFunction easeIn = new EasingFunction(new Vector2(0.9f, 0.4f), new Vector2(0.9f, 0.5f));
    public static readonly EasingFunction easeInOut = new EasingFunction(new Vector2(0.42f, (0.00f)), new Vector2(0.58f, (1.00f)));
    public static readonly EasingFunction easeInOutMild = new EasingFunction(new Vector2(0.1f, (0.00f)), new Vector2(0.9f, (1.00f)));

    public EasingFunction(Vector2 control1, Vector2 control2) {
        this.curve = new Bez2D(control1, control2);
    }

    Bez2D curve;

    public float Ease(float val) {
        return this.curve.BezierFunction(val);
    }

    /// <summary>
    /// Returns the shared preset instance, not a new curve; types not listed give null.
    /// </summary>
    public static EasingFunction Create(EasingType type) {
        switch (type) {
            case EasingType.easeIn:
                return easeIn;
            case EasingType.easeOut:
                return easeOut;
            case EasingType.easeInOut:
                return easeInOut;
            case EasingType.easeInOutMild:
                return easeInOutMild;
            default:
                return null;
        }
    }
}
